/*
 * Serializable UnityEvent with a bool argument, so listeners set in the Inspector receive the
 * value.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Object = System.Object;

namespace Assets.TaldeVanTools.UI.Components.Events
{
    [Serializable]
    public class MmOnValueChangedEvent : UnityEvent<bool>
    { }
}
