/*
 * Plays the Unity player's part around the boot scene. Main builds the scene's objects and steps
 * fixed 1/60 s frames through EngineLoop. It asks the LoadingManager singleton for the main menu,
 * then keeps stepping until MainMenuReady holds, a quit is requested, or MaxFrames is reached.
 * Last it prints a summary read from the game's singletons, and returns 0 only when the main menu
 * became ready.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the Unity player's part for the boot scene. It builds what that scene holds,
/// runs frames, loads the main menu through the game's LoadingManager and prints what happened.
/// </summary>
public static class Program
{
    #region Settings
    private const float FrameTime = 1f / 60f;
    /// <summary>
    /// 1800 frames, which is 30 seconds at 60 frames a second.
    /// </summary>
    private const int MaxFrames = 60 * 30;
    #endregion

    #region Start
    public static int Main()
    {
        BootScene.Build();

        // One frame runs before the load so the boot objects get their first frame, which is when
        // Prefs seeds its first-run defaults.
        EngineLoop.Frame(FrameTime);
        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);

        int frames = 0;
        while (frames < MaxFrames && !MainMenuReady() && !Application.QuitRequested)
        {
            EngineLoop.Frame(FrameTime);
            frames++;
        }

        PrintSummary(frames);
        // Checked again because the loop also ends on a quit request or at MaxFrames, and either
        // leaves the exit code at 1.
        return MainMenuReady() ? 0 : 1;
    }

    #endregion

    #region Summary
    private static bool MainMenuReady()
    {
        return SceneManager.GetActiveScene().name == SceneHelper.MainMenu && !GameManager.Instance.AllPlayersInputBlock;
    }

    private static void PrintSummary(int frames)
    {
        var data = DataManager.Instance.Data;
        var fileManager = new WindowsMacFileManager();

        Console.WriteLine();
        Console.WriteLine("== Boot summary ==");
        Console.WriteLine($"Frames run: {frames} ({Time.time:0.00} s)");
        Console.WriteLine($"Active scene: {SceneManager.GetActiveScene().name}");
        Console.WriteLine($"Input blocked: {GameManager.Instance.AllPlayersInputBlock}");
        Console.WriteLine($"Loading tip shown: {LoadingManager.Instance.TipsText.text}");
        Console.WriteLine($"Save file: {fileManager.FilePath} ({(File.Exists(fileManager.FilePath) ? "present" : "missing")})");
        Console.WriteLine($"Unlocked characters: {string.Join(", ", Array.FindAll(data.characterData, c => c.IsUnlocked).Select(c => c.Name))}");
        Console.WriteLine($"Coins: {DataManager.Instance.TotalCoins}, next character costs {DataManager.Instance.CoinsForNextCharacter}");
        Console.WriteLine($"Prefs: language {Prefs.Instance.Language}, music {Prefs.Instance.BgmVolume}, sfx {Prefs.Instance.SfxVolume}, last arc {Prefs.Instance.LastSelectedArc}");
    }
    #endregion
}
