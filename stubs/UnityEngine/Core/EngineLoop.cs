// Stand-in for the Unity engine (player loop and UnityEngine.Time): EngineLoop.Frame runs one frame in Unity's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        /// <summary>Scaled seconds of the current frame (the fixed step inside FixedUpdate: the same value).</summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }

        /// <summary>The last fixed step: one per frame, equal to the scaled deltaTime.</summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = Math.Max(0f, value);
        }
    }

    /// <summary>Drives the game: hosts and tests call <see cref="Frame"/> once per frame.</summary>
    public static class EngineLoop
    {
        private static readonly string[] _subscribers = { "UnityEngine.Physics2D", "DG.Tweening.DOTween", "Rewired.ReInput", "Steamworks.SteamUserStats" };
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<(Object Target, float Due)> _destroys = new List<(Object, float)>();
        private static List<Component> _ordered;
        private static bool _hooked;

        #region Hooks for the other stand-ins
        /// <summary>Start of each frame, after Time advanced (Rewired input, Steam callbacks).</summary>
        internal static event Action EarlyUpdate;

        /// <summary>Right after FixedUpdate, with the fixed step (Physics2D).</summary>
        internal static event Action<float> PhysicsStep;

        /// <summary>After coroutines, before LateUpdate (DOTween).</summary>
        internal static event Action TweenUpdate;
        #endregion

        #region Frame
        /// <summary>Runs one frame of deltaTime unscaled seconds (stand-in only).</summary>
        public static void Frame(float deltaTime)
        {
            HookSubscribers();
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            EarlyUpdate?.Invoke();
            SceneManager.RunPendingLoad();
            StartPending();
            if (Time.deltaTime > 0f)
            {
                Time.fixedDeltaTime = Time.deltaTime;
                Send(Messages.FixedUpdate);
                PhysicsStep?.Invoke(Time.deltaTime);
                Coroutines.Step(typeof(WaitForFixedUpdate));
            }
            StartPending();
            Send(Messages.Update);
            Coroutines.StepInvokes();
            Coroutines.Step(typeof(Coroutine));
            TweenUpdate?.Invoke();
            Send(Messages.LateUpdate);
            Coroutines.Step(typeof(WaitForEndOfFrame));
            RunDestroys();
        }

        private static void HookSubscribers()
        {
            if (_hooked)
            {
                return;
            }
            _hooked = true;
            foreach (string name in _subscribers)
            {
                Type t = typeof(EngineLoop).Assembly.GetType(name);
                if (t != null)
                {
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                }
            }
        }

        /// <summary>Components that can run: awake, active in hierarchy, enabled.</summary>
        private static IEnumerable<Component> Running()
        {
            _ordered ??= _components.Where(c => !c._destroyed)
                .OrderBy(c => c.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList();
            return _ordered.Where(c => c._awoken && !c._destroyed && c.IsEnabled && c.gameObject.activeInHierarchy).ToList();
        }

        private static void StartPending()
        {
            foreach (Component c in Running().Where(c => !c._started))
            {
                if (c._started || !c.IsEnabled || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                c._started = true;
                if (Messages.Send(c, Messages.Start) is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        private static void Send(string message)
        {
            foreach (Component c in Running().Where(c => c._started))
            {
                if (!c._destroyed && c.IsEnabled && c.gameObject.activeInHierarchy)
                {
                    Messages.Send(c, message);
                }
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Stand-in only: an empty world for the next test, as a new run of the player would start: every
        /// object and stored asset gone, time scale 1, the nameless start scene and no scene listeners.
        /// </summary>
        public static void Reset()
        {
            // Scene objects go first and the DontDestroyOnLoad ones last, as when the player quits.
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null).OrderBy(g => g._dontDestroyOnLoad).ToList())
            {
                go.DestroyNow();
            }
            _destroys.Clear();
            _components.Clear();
            _ordered = null;
            Time.timeScale = 1f;
            Application.QuitRequested = false;
            Screen.Reset();
            SceneManager.Reset();
            Resources.Reset();
        }
        #endregion

        #region Registration and destruction
        internal static void Register(Component c)
        {
            _components.Add(c);
            _ordered = null;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _destroys.Add((obj, Time.time + t));
        }

        private static void RunDestroys()
        {
            List<(Object Target, float Due)> due = _destroys.Where(d => d.Due <= Time.time).ToList();
            _destroys.RemoveAll(d => d.Due <= Time.time);
            foreach ((Object target, float _) in due)
            {
                if (Object.IsAlive(target))
                {
                    target.DestroyNow();
                }
            }
            if (_components.RemoveAll(c => c._destroyed) > 0)
            {
                _ordered = null;
            }
        }
        #endregion
    }
}
