/*
 * Debug actions for the main menu that edit saved progress through DataHelper, reset tutorial and
 * cinematic flags, jump straight to a cinematic scene, and reset achievement stats. Unlocks can
 * cover every level, one difficulty, or all characters with one exclusion.
 */
using UnityEngine;

public class CheatActionsMainMenu : MonoBehaviour
{
    public void Cheat_UnlockAllLevels()
    {
        DataHelper.UnlockAllLevels();
    }

    public void Cheat_UnlockAllCharacters()
    {
        DataHelper.UnlockAllCharacters();
    }

    public void Cheat_UnlockAllCharactersExceptFennotro()
    {
        DataHelper.UnlockAllCharactersExceptFennotro();
    }

    // EASY
    public void Cheat_Easy_UnlockAllLevels()
    {
        // The per-difficulty cheats all read the current GameData from DataManager and pass it by
        // reference to the matching DataHelper call; none of these methods saves the data itself.
        var game = DataManager.Instance.Data;
        DataHelper.UnlockAllEasyLevels(ref game);
    }

    public void Cheat_Normal_UnlockAllLevels()
    {
        var game = DataManager.Instance.Data;
        DataHelper.UnlockAllNormalLevels(ref game);
    }

    public void Cheat_Hard_UnlockAllLevels()
    {
        var game = DataManager.Instance.Data;
        DataHelper.UnlockAllHardLevels(ref game);
    }

    public void Cheat_Easy_UncompleteAllQuests()
    {
        var game = DataManager.Instance.Data;
        DataHelper.UncompleteAllEasyQuests(ref game);
    }

    public void Cheat_Normal_UncompleteAllQuests()
    {
        var game = DataManager.Instance.Data;
        DataHelper.UncompleteAllNormalQuests(ref game);
    }

    public void Cheat_Hard_UncompleteAllQuests()
    {
        var game = DataManager.Instance.Data;
        DataHelper.UncompleteAllHardQuests(ref game);
    }

    public void Cheat_Delete_Prefs()
    {
        // Removes the four tutorial and intro keys so those sequences count as unplayed, then
        // marks all four arcs as first-time again.
        PlayerPrefs.DeleteKey("TUTORIAL_PLAYED");
        PlayerPrefs.DeleteKey("INTROCINEMATICS_PLAYED");
        PlayerPrefs.DeleteKey("LEVELSELECTTUTORIAL_PLAYED");
        PlayerPrefs.DeleteKey("CHARACTERSELECTTUTORIAL_PLAYED");
        Prefs.Instance.FirstTimePlayingArc01 = true;
        Prefs.Instance.FirstTimePlayingArc02 = true;
        Prefs.Instance.FirstTimePlayingArc03 = true;
        Prefs.Instance.FirstTimePlayingArc04 = true;
    }

    public void Cheat_Complete_TutorialPrefs()
    {
        // Marks the tutorial and intro as played, the reverse of the deletion above, and leaves
        // the arc flags alone.
        Prefs.Instance.TutorialPlayed = true;
        Prefs.Instance.IntroCinematicPlayed = true;
    }

    public void Cheat_GoTo_IntroCinematics()
    {
        // Each cinematic jump clears its watched flag before loading the scene, so the flag
        // already reads false when that scene starts.
        Prefs.Instance.IntroCinematicPlayed = false;
        LoadingManager.Instance.LoadScene("SCN_IntroCinematics");
    }

    public void Cheat_GoTo_End()
    {
        Prefs.Instance.EndingWatched = false;
        LoadingManager.Instance.LoadScene("SCN_EndCinematics");
    }

    public void Cheat_GoTo_TrueEnd()
    {
        Prefs.Instance.TrueEndingWatched = false;
        LoadingManager.Instance.LoadScene("SCN_TrueEndCinematics");
    }

    public void LockAchievements()
    {
        AchievementManager.Instance.ResetStats();
        Debug.LogError("Locking achievement");
    }

}
