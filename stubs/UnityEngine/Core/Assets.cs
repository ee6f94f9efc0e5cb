// Stand-in for the Unity engine (UnityEngine.ScriptableObject/TextAsset/Resources): assets read from Data/Resources/*.json and a store for built prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString() => text;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        private static string Root => Path.Combine(Application.dataPath, "Resources");

        #region Load
        /// <summary>The asset at a Resources path (no extension), loaded once and cached; null when missing.</summary>
        public static Object Load(string path)
        {
            if (_assets.TryGetValue(path, out Object cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            Object asset = Read(file);
            asset.name = Path.GetFileName(path);
            _assets[path] = asset;
            if (asset is ScriptableObject so)
            {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>The asset if it is of the type (a component type picks that component of a prefab's root).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return go.GetComponent(systemTypeInstance);
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Every asset of the type in the folder and its subfolders, by path order.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Root, path);
            IEnumerable<string> files = Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories)
                    .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/')[..^5])
                : Enumerable.Empty<string>();
            string prefix = path.TrimEnd('/') + "/";
            return files.Concat(_assets.Keys.Where(k => path.Length == 0 || k.StartsWith(prefix)))
                .Distinct().OrderBy(p => p, StringComparer.Ordinal)
                .Select(p => Load(p, systemTypeInstance)).Where(a => a != null).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        /// <summary>A ScriptableObject of the "m_Script" class (built without its constructor) or a TextAsset.</summary>
        private static Object Read(string file)
        {
            string text = File.ReadAllText(file);
            string script = null;
            try
            {
                script = (JToken.Parse(text) as JObject)?["m_Script"]?.Value<string>();
            }
            catch (Newtonsoft.Json.JsonException)
            {
            }
            Type type = script == null ? null : FindType(script);
            if (type == null)
            {
                return new TextAsset(text);
            }
            Object so = (Object)RuntimeHelpers.GetUninitializedObject(type);
            so.AssignId();
            return so;
        }

        /// <summary>The ScriptableObject class of that name in the loaded assemblies (the game's, mostly); found ones are kept.</summary>
        private static Type FindType(string name)
        {
            if (!_types.TryGetValue(name, out Type type) && (type = SearchType(name)) != null)
            {
                _types[name] = type;
            }
            return type;
        }

        private static Type SearchType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                Type found = types.FirstOrDefault(t => t != null && (t.Name == name || t.FullName == name) && typeof(ScriptableObject).IsAssignableFrom(t));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
        #endregion

        #region Scene objects and the asset store
        /// <summary>Scene objects of the type, active or not (never assets).</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindAll(typeof(T), true).Cast<T>().ToArray();

        /// <summary>
        /// Stand-in only: stores an object (a built prefab, any asset) under its Resources path; Load returns it.
        /// A GameObject leaves the scene (no messages, not found, kept over scene loads) and counts as active,
        /// so Instantiate clones of it are active and wake up. Build it inactive so that no Awake runs.
        /// </summary>
        internal static void Reset()
        {
            _assets.Clear();
        }

        public static void AddAsset(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                GameObject root = go.transform.root.gameObject;
                List<GameObject> active = root.ActiveParts();
                root._isAsset = true;
                root.ActiveChanged(active);
                root.SetActiveRaw(true);
            }
            asset.name ??= Path.GetFileName(path);
            _assets[path] = asset;
        }
        #endregion
    }
}
