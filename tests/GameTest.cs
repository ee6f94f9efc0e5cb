using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using Rewired;
using Steamworks;
using UnityEngine.Analytics;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: each starts from a clean world (no objects, no save, no prefs, time running)
/// and drives the game only through EngineLoop.Frame and the stand-ins' input.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float FrameTime = 1f / 60f;

    protected GameTest()
    {
        ResetWorld(true);
    }

    public void Dispose()
    {
        ResetWorld(true);
    }

    /// <summary>
    /// Clears every object, tween, input and sound of the run; with deleteFiles the save and the
    /// prefs go too, without them a later boot reads them back as a restarted game would.
    /// </summary>
    protected static void ResetWorld(bool deleteFiles)
    {
        EngineLoop.Reset();
        DOTween.KillAll();
        ReInput.Reset();
        AkSoundEngine.Posted.Clear();
        AkSoundEngine.LoadedBanks.Clear();
        AkSoundEngine.RtpcValues.Clear();
        SteamUserStats.ResetAllStats(true);
        AnalyticsEvent.Sent.Clear();

        if (!deleteFiles)
        {
            return;
        }

        PlayerPrefs.DeleteAll();
        var saveFolder = new WindowsMacFileManager().SavePath();
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
    }

    protected static void Frames(int count, float deltaTime = FrameTime)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame(deltaTime);
        }
    }

    /// <summary>
    /// Runs frames for the given scaled seconds.
    /// </summary>
    protected static void Seconds(float seconds)
    {
        Frames(Mathf.CeilToInt(seconds / FrameTime));
    }

    /// <summary>
    /// Builds the boot scene as the start does and runs its first frame.
    /// </summary>
    protected static void Boot()
    {
        BootScene.Build();
        Frames(1);
    }

    /// <summary>
    /// A press and release of an action on a controller (or on one half, a map layout, of it), one
    /// frame each.
    /// </summary>
    protected static void Tap(Controller controller, string action, float value = 1f, int layoutId = -1)
    {
        controller.SetActionValue(action, value, layoutId);
        Frames(1);
        controller.SetActionValue(action, 0f, layoutId);
        Frames(1);
    }

    /// <summary>
    /// Puts the player on the ground at the station at x, lets its contacts follow and presses the
    /// action.
    /// </summary>
    protected static void Use(PlayerBase player, Controller pad, float x, string action = "Interact")
    {
        LevelScene.Stand(player, x);
        Frames(3);
        Tap(pad, action);
    }

    protected static bool Posted(string eventName) => AkSoundEngine.Posted.Any(e => e.EventName == eventName);
}
