// Stand-in for the Unity engine (UnityEngine.Animator, RuntimeAnimatorController): keeps parameters by name; no animation runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>Placeholder controller asset: only its name.</summary>
    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>
    /// Keeps the parameters set on it. A trigger stays set (reads true through GetBool), since no
    /// state machine consumes it.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>A list of serializable entries (not a dictionary), so Instantiate gives each clone its own.</summary>
        private List<Parameter> _parameters = new List<Parameter>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        #region Parameters
        public void SetBool(string name, bool value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetTrigger(string name) => Set(name, true);

        public bool GetBool(string name) => Get<bool>(name);

        private void Set(string name, object value)
        {
            Parameter parameter = _parameters.Find(p => p.Name == name);
            if (parameter == null)
            {
                _parameters.Add(parameter = new Parameter { Name = name });
            }
            parameter.Value = value;
        }

        private T Get<T>(string name)
        {
            return _parameters.Find(p => p.Name == name)?.Value is T value ? value : default;
        }
        #endregion

        [Serializable]
        private class Parameter
        {
            public string Name;
            public object Value;
        }
    }
}
