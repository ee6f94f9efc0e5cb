/*
 * Drives the menu button for one arc in level selection, using the arc enum's integer value as
 * Index. Clicking it goes to LevelSelect.SelectArc, which Start registers. A negative vertical UI
 * press also triggers the click, unless all player input is blocked. Selecting the button reports
 * its Index to LevelSelect, shows the highlight border and lifts the button by OffsetY.
 * Deselecting lowers it and hides the border only while IsChosen is false, and no code here sets
 * IsChosen back to false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.TaldeVanTools.UI.Components;
using DG.Tweening;
using Rewired;

public class ArcButton : MmButton
{
	[Header("How many pixels the button will move up when it's selected")]
	[Range(-10, 10)] public float OffsetY;
	public ArcId Arc;
    public Image ArcImage;
    public Sprite ArcSprite;
    public Image NormalBorder;
    public Image HighlightBorder;
    public Image DarkEffect;
    
	public int Index { get; private set; }
	
    public RectTransform RectTr
	{
		get
		{
            if (_rect == null) _rect = GetComponent<RectTransform>();
            return _rect;
        }
	}
	
    public bool IsChosen { get; set; }

    private Vector2 _initialPos;
    private RectTransform _rect;
    
    protected override void OnEnable()
    {
        base.OnEnable();

        Index = (int)Arc;
    }

    protected override void Awake()
	{
		base.Awake();

        _rect = GetComponent<RectTransform>();
        // The anchored position at Awake is the rest position that both the raise and the lower
        // tweens are built from.
        _initialPos = _rect.anchoredPosition;
        ArcImage.sprite = ArcSprite;
    }

    protected override void Start()
	{
        base.Start();

		onClick.AddListener(LevelSelect.Instance.SelectArc);
    }
	
	private void Update()
	{
		if (LevelSelect.Instance.GetNegativeUiButtonDown(RewiredConsts.Action.UIVertical) && !GameManager.Instance.AllPlayersInputBlock)
        {
            onClick.Invoke();
        }
	}

	public override void OnSelect(BaseEventData eventData)
	{
        base.OnSelect(eventData);

        Index = (int)Arc;
        LevelSelect.Instance.OnArcChanged(Index);
        IsChosen = true;

        HighlightBorder.gameObject.SetActive(true);
        // Example: a rest y of 20 with OffsetY 5 tweens the button to y 25 over 0.1 seconds.
        RectTr.DOAnchorPos(new Vector2(_initialPos.x, _initialPos.y + OffsetY), 0.1f);
        
        AudioManager.Instance.PlayEvent("Button_Highlight_Menu");
    }
	
    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);

        // A rest position of exactly zero counts as not yet captured, so it is read again from the
        // current anchored position.
        if (_initialPos == Vector2.zero) _initialPos = RectTr.anchoredPosition;

        if (IsChosen) return;
        
        HighlightBorder.gameObject.SetActive(false);
        RectTr.DOAnchorPos(new Vector2(_initialPos.x, _initialPos.y), 0.1f);
    }

    public void ToggleDarkEffect(bool state)
    {
        DarkEffect.gameObject.SetActive(state);
    }
}
