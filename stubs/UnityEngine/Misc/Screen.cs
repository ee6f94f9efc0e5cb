// Stand-in for the Unity engine (UnityEngine.Screen, Resolution, Cursor, Input, KeyCode): display state kept in memory; input comes through Rewired.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>A 1920 x 1080 full-screen display offering a few common resolutions.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1366, height = 768 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        /// <summary>Back to the start display (EngineLoop.Reset).</summary>
        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public enum KeyCode
    {
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53
    }

    /// <summary>Unity's own keyboard input (the game's debug keys); all game input comes through Rewired.</summary>
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> _downFrames = new Dictionary<KeyCode, int>();

        public static bool GetKeyDown(KeyCode key) => _downFrames.TryGetValue(key, out int frame) && frame == Time.frameCount;

        /// <summary>Stand-in only: the key goes down in the next frame (down for that frame only).</summary>
        public static void PressKey(KeyCode key)
        {
            _downFrames[key] = Time.frameCount + 1;
        }
    }
}
