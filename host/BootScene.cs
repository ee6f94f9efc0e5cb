using TMPro;
using UnityEngine;

/// <summary>
/// What the boot scene holds: the Prefs object (its Start seeds the first-run defaults on the first
/// frame), the GameManager with its assets and the ControlsManager, the loading screen with its tips,
/// and the CheatManager (cheats off, as the class ships it) with the Cheat Settings, whose codes call
/// the cheat-actions prefab. Fields are set while the objects are inactive, as the scene would hold
/// them before waking.
/// </summary>
public static class BootScene
{
    #region Build
    public static void Build()
    {
        new GameObject("Prefs").AddComponent<Prefs>();

        var gameManagerObject = new GameObject("Game Manager");
        gameManagerObject.SetActive(false);
        var gameManager = gameManagerObject.AddComponent<GameManager>();
        gameManager.CharacterDatabase = Resources.Load<CharacterSettings>("Settings/Character Database");
        gameManager.PlayerSettings = Resources.Load<PlayerSettings>("Settings/Player Settings");
        gameManagerObject.AddComponent<ControlsManager>();
        gameManagerObject.SetActive(true);

        var loadingObject = new GameObject("Load Manager");
        loadingObject.SetActive(false);
        var loadingManager = loadingObject.AddComponent<LoadingManager>();
        loadingManager.backgroundTips = loadingObject.AddComponent<CanvasGroup>();
        loadingManager.TipsText = new GameObject("Tips Text").AddComponent<TextMeshProUGUI>();
        loadingManager.TipsText.transform.SetParent(loadingObject.transform);
        loadingManager.LoadingTime = 1f;
        loadingManager.Tips = new string[14];
        for (int i = 0; i < loadingManager.Tips.Length; i++)
        {
            loadingManager.Tips[i] = $"keyTip{i + 1:00}";
        }
        loadingObject.SetActive(true);

        var cheatActions = new GameObject("PFAB_CheatActions");
        cheatActions.SetActive(false);
        cheatActions.AddComponent<CheatActionsMainMenu>();
        cheatActions.AddComponent<CheatActionsGameplay>();
        Resources.AddAsset("Prefabs/PFAB_CheatActions", cheatActions);

        var cheatObject = new GameObject("Cheat Manager");
        cheatObject.SetActive(false);
        cheatObject.AddComponent<CheatManager>().CheatSettingsFile = Resources.Load<CheatCodeSettings>("Settings/Cheat Settings");
        cheatObject.SetActive(true);
    }
    #endregion
}
