/*
 * Defines the per-level data record and the menu button that shows it. LevelSelect fills each
 * button through SetLevelProperties, which stores a LevelInfo and sets the screenshot, lock
 * overlay and relic icons. Selecting a button raises it by OffsetY and reports its list position
 * back to LevelSelect, and deselecting tweens it back. Choosing a level hands it to GameManager,
 * remembers its index in Prefs and moves on to the next panel.
 */
using Assets.TaldeVanTools.UI.Components;
using DG.Tweening;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public struct LevelInfo
{
    public int index;
    public int levelNumber;
    public ArcId arc;
    public LevelId id;
    public Difficulty difficulty;
    public bool isUnlocked;
    public bool isComplete;
    public string sceneName;
    public string canonicalName;

    public LevelInfo(int index, int levelNumber, ArcId arc, LevelId id, Difficulty difficulty, bool isUnlocked, bool isComplete, string sceneName)
    {
        this.index = index;
        this.levelNumber = levelNumber;
        this.arc = arc;
        this.id = id;
        this.difficulty = difficulty;
        this.isUnlocked = isUnlocked;
        this.isComplete = isComplete;
        this.sceneName = sceneName;
        // This constructor uses the scene name as the canonical name too.
        this.canonicalName = sceneName;
    }


    /// <summary>
    /// Marked obsolete with the error flag set, so any call to this constructor fails to compile.
    /// </summary>
    [System.Obsolete("Not being used for now. Use the other constructor !", true)]
    public LevelInfo(int index, int levelNumber, ArcId arc, LevelId id, Difficulty difficulty, bool isUnlocked, bool isComplete)
    {
        this.index = index;
        this.levelNumber = levelNumber;
        this.arc = arc;
        this.id = id;
        this.difficulty = difficulty;
        this.isUnlocked = isUnlocked;
        this.isComplete = isComplete;
        sceneName = NameHelper.GetSceneName(index, id, arc);
        canonicalName = NameHelper.GetLevelName(index, arc);
    }

}

public class LevelButton : MmButton {
    [Header("How many pixels the button will move up when it's selected")]
    [Range(-10, 10)]
    public float OffsetY;
    public Image ScreenshotImage;
    public Image LockedImage;
    public Image NormalBorder;
    public Image HighlightBorder;
    public Image DarkEffect;
    public List<BunnyRelicUI> Relics;

    /// <summary>
    /// Resting anchored position, captured in Awake; a zero value is treated as not yet captured
    /// and is read again before tweening.
    /// </summary>
    private Vector2 _initialPos;
    private RectTransform _tr;

    public RectTransform RectTr
    {
        get
        {
            if (_tr == null)
            {
                _tr = GetComponent<RectTransform>();
            }

            return _tr;
        }
    }

    public int ButtonIndex { get; private set; }
    public LevelInfo Info { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        _tr = GetComponent<RectTransform>();

        _initialPos = _tr.anchoredPosition;
    }

    /// <summary>
    /// questsStates is read by relic position, so it needs at least Relics.Count entries or the
    /// loop throws an index exception.
    /// </summary>
    public void SetLevelProperties(int index, int number, ArcId arc, LevelId id, Difficulty difficulty, bool isUnlocked, bool isComplete, Sprite levelSprite, string sceneName, bool[] questsStates)
    {
        Info = new LevelInfo(index, number, arc, id, difficulty, isUnlocked, isComplete, sceneName);

        ScreenshotImage.sprite = levelSprite;

        // Locked levels cannot be selected and show the lock overlay instead.
        interactable = Info.isUnlocked;
        ButtonIndex = index;

        LockedImage.gameObject.SetActive(!interactable);

        for (var i = 0; i < Relics.Count; i++)
        {
            Relics[i].ToggleState(questsStates[i]);
        }
    }

    void Update()
    {
        // UIVertical from any player returns focus to the arc list while a level is highlighted.
        if (LevelSelect.Instance.GetUiButtonDown(RewiredConsts.Action.UIVertical) 
            && !GameManager.Instance.AllPlayersInputBlock)
        {
            LevelSelect.Instance.ReturnToArc();
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        // While input is blocked for all players, selecting the button neither runs the base
        // handling nor highlights the level.
        if (GameManager.Instance.AllPlayersInputBlock)
        {
            return;
        }

        base.OnSelect(eventData);
        OnLevelHighlighted();
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        if (_initialPos == Vector2.zero)
        {
            _initialPos = RectTr.anchoredPosition;
        }

        HighlightBorder.gameObject.SetActive(false);

        // Tweens back to the resting position over 0.1 seconds.
        RectTr.DOAnchorPos(new Vector2(_initialPos.x, _initialPos.y), 0.1f);
    }

    public void OnLevelSelected(UiPanel nextPanel)
    {
        // Tells LevelSelect to highlight the remembered level again the next time it is enabled.
        LevelSelect.Instance.HighlightLevelOnEnable = true;

        GameManager.Instance.SetLevel(Info.sceneName, Info.arc, Info.index, Info.levelNumber);

        // ButtonIndex is the position within the arc, which SelectArc later uses to pick from
        // Levels.
        Prefs.Instance.LastSelectedLevel = ButtonIndex;

        PanelManager.Instance.NextPanel(nextPanel);
    }

    public void OnLevelHighlighted()
    {
        if (_initialPos == Vector2.zero)
        {
            _initialPos = RectTr.anchoredPosition;
        }

        // Position in LevelSelect.Levels, or -1 if this button is not in that list.
        var tIndex = LevelSelect.Instance.Levels.IndexOf(this);

        LevelSelect.Instance.OnLevelChanged(tIndex);

        HighlightBorder.gameObject.SetActive(true);

        // Example: resting at (0, -20) with OffsetY 5, the button tweens to (0, -15) over 0.1
        // seconds.
        RectTr.DOAnchorPos(new Vector2(_initialPos.x, _initialPos.y + OffsetY), 0.1f);

        //Play Button Highlight sfx
        AudioManager.Instance.PlayEvent("Button_Highlight_Menu");
    }
}
