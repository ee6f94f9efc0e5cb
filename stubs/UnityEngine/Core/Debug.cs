// Stand-in for the Unity engine (UnityEngine.Debug/Application): console logging and player facts.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);

        /// <summary>Nothing is drawn.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13,
        PS4 = 25,
        XboxOne = 27,
        Switch = 32,
    }

    public static class Application
    {
        private static readonly string _root = AppContext.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>The build output's Data folder (Resources live in Data/Resources).</summary>
        public static string dataPath => _root + "/Data";

        /// <summary>The build output's PersistentData folder, created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = _root + "/PersistentData";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isPlaying => true;
        public static bool isEditor => false;

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>Kept only: the host sets the pace.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Stand-in only: set by <see cref="Quit"/>; a host stops running frames (a test may clear it).</summary>
        public static bool QuitRequested { get; set; }

        public static void Quit()
        {
            QuitRequested = true;
        }
    }
}
