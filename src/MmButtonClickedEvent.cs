/*
 * Serializable parameterless UnityEvent, so click listeners can be assigned in the Inspector.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

[Serializable]
public class MmButtonClickedEvent : UnityEvent
{ }
