/*
 * Holds the fixed scene names and extension methods that check a scene's name. It also has parsers
 * that split the active scene's name on underscores.
 */
using UnityEngine.SceneManagement;

public static class SceneHelper
{
    public const string Splash = "SCN_Splash";
    public const string MainMenu = "SCN_MainMenu";
    public const string Tutorial = "SCN_Tutorial";

    public const string IntroCinematics = "SCN_IntroCinematics";
    public const string EndCinematics = "SCN_EndCinematics";
    public const string TrueEndCinematics = "SCN_TrueEndCinematics";

    public static bool IsSplashScreen(this Scene scene)
    {
        return scene.name == SceneHelper.Splash;
    }

    public static bool IsMainMenu(this Scene scene)
    {
        return scene.name == SceneHelper.MainMenu;
    }

    public static bool IsCinematics(this Scene scene)
    {
        return scene.name == IntroCinematics || scene.name == EndCinematics || scene.name == TrueEndCinematics;
    }

    public static string GetStageId()
    {
        var sceneName = SceneManager.GetActiveScene().name;
        // For a name shaped like SCN_L03_X, this returns X and GetStageLevel returns L03. A name
        // with fewer than three parts, such as SCN_MainMenu, makes this index throw, while
        // GetStageLevel returns MainMenu.
        var stageId = sceneName.Split('_')[2];
        return stageId;
    }

    public static string GetStageLevel()
    {
        var sceneName = SceneManager.GetActiveScene().name;
        var stageLevel = sceneName.Split('_')[1];
        return stageLevel;
    }
}
