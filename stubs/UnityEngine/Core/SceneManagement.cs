// Stand-in for the Unity engine (UnityEngine.SceneManagement, AsyncOperation): scene loads run on the next frame; a loaded scene is empty.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>A scene load in progress; done on the frame after the request.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        /// <summary>The start scene is nameless (""): the host builds what the boot scene holds.</summary>
        private static Scene _active = new Scene("");
        private static string _pending;
        private static AsyncOperation _operation;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => _active;

        internal static void Reset()
        {
            _active = new Scene("");
            _pending = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        /// <summary>Requests the load; it happens on the next frame (a later request replaces it).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            _pending = sceneName;
            _operation = new AsyncOperation();
            return _operation;
        }

        /// <summary>Unloads the scene (every object not kept by DontDestroyOnLoad, no asset) and opens the empty new one.</summary>
        internal static void RunPendingLoad()
        {
            if (_pending == null)
            {
                return;
            }
            string name = _pending;
            AsyncOperation op = _operation;
            _pending = null;
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null && !g._isAsset && !g._dontDestroyOnLoad).ToList())
            {
                go.DestroyNow();
            }
            Scene old = _active;
            _active = new Scene(name);
            sceneUnloaded?.Invoke(old);
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
            op.isDone = true;
        }
    }
}
