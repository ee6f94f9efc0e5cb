// Stand-in for the Wwise sound engine (AkSoundEngine): loads banks, posts, stops, pauses and resumes events and keeps RTPC values; nothing is heard, everything is recorded.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class AkSoundEngine
{
    private static uint _nextPlayingId = 1;

    #region Stand-in records
    /// <summary>Stand-in only: every event posted during the run, in order, with its current play state.</summary>
    public static readonly List<AkPostedEvent> Posted = new List<AkPostedEvent>();

    /// <summary>Stand-in only: names of the banks loaded during the run, in load order.</summary>
    public static readonly List<string> LoadedBanks = new List<string>();

    /// <summary>Stand-in only: the last value set for each global RTPC, by name.</summary>
    public static readonly Dictionary<string, float> RtpcValues = new Dictionary<string, float>();
    #endregion

    #region Banks
    /// <summary>Loads the bank and calls the callback back at once with AK_Success (the bank id is set before).</summary>
    public static AKRESULT LoadBank(string in_pszString, AkCallbackManager.BankCallback in_pfnBankCallback, object in_pCookie, int in_memPoolId, out uint out_bankID)
    {
        out_bankID = GetIDFromString(in_pszString);
        LoadedBanks.Add(in_pszString);
        in_pfnBankCallback?.Invoke(out_bankID, IntPtr.Zero, AKRESULT.AK_Success, unchecked((uint)in_memPoolId), in_pCookie);
        return AKRESULT.AK_Success;
    }
    #endregion

    #region Events
    /// <summary>Posts the event on the game object and returns its new playing id (never 0).</summary>
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        var posted = new AkPostedEvent(in_pszEventName, GetIDFromString(in_pszEventName), in_gameObjectID, _nextPlayingId++);
        Posted.Add(posted);
        return posted.PlayingId;
    }

    /// <summary>Stops, pauses or resumes every playing instance of the event on the game object; the fade is not simulated.</summary>
    public static AKRESULT ExecuteActionOnEvent(uint in_eventID, AkActionOnEventType in_ActionType, GameObject in_gameObjectID, int in_uTransitionDuration, AkCurveInterpolation in_eFadeCurve)
    {
        foreach (var posted in Posted)
        {
            if (!posted.IsPlaying || posted.EventId != in_eventID || !ReferenceEquals(posted.GameObject, in_gameObjectID))
            {
                continue;
            }
            switch (in_ActionType)
            {
                case AkActionOnEventType.AkActionOnEventType_Stop:
                    posted.IsPlaying = false;
                    posted.IsPaused = false;
                    break;
                case AkActionOnEventType.AkActionOnEventType_Pause:
                    posted.IsPaused = true;
                    break;
                case AkActionOnEventType.AkActionOnEventType_Resume:
                    posted.IsPaused = false;
                    break;
            }
        }
        return AKRESULT.AK_Success;
    }

    public static AKRESULT ExecuteActionOnEvent(uint in_eventID, AkActionOnEventType in_ActionType, GameObject in_gameObjectID)
    {
        return ExecuteActionOnEvent(in_eventID, in_ActionType, in_gameObjectID, 0, AkCurveInterpolation.AkCurveInterpolation_Linear);
    }

    /// <summary>The id Wwise gives a name: 32-bit FNV-1 hash of the lower-case name.</summary>
    public static uint GetIDFromString(string in_pszString)
    {
        uint hash = 2166136261;
        foreach (byte b in Encoding.UTF8.GetBytes(in_pszString.ToLowerInvariant()))
        {
            hash = unchecked(hash * 16777619) ^ b;
        }
        return hash;
    }
    #endregion

    #region RTPC
    /// <summary>Sets a global RTPC value, readable in RtpcValues.</summary>
    public static AKRESULT SetRTPCValue(string in_pszRtpcName, float in_value)
    {
        RtpcValues[in_pszRtpcName] = in_value;
        return AKRESULT.AK_Success;
    }
    #endregion
}

/// <summary>Stand-in only: one posted event, as recorded by AkSoundEngine.</summary>
public class AkPostedEvent
{
    public string EventName { get; }
    public uint EventId { get; }
    public GameObject GameObject { get; }
    public uint PlayingId { get; }
    /// <summary>True until a Stop reaches it.</summary>
    public bool IsPlaying { get; internal set; } = true;
    public bool IsPaused { get; internal set; }

    internal AkPostedEvent(string eventName, uint eventId, GameObject gameObject, uint playingId)
    {
        EventName = eventName;
        EventId = eventId;
        GameObject = gameObject;
        PlayingId = playingId;
    }

    public override string ToString()
    {
        return $"{EventName} #{PlayingId} on {(GameObject is null ? "(none)" : GameObject.name)}{(IsPlaying ? (IsPaused ? " (paused)" : "") : " (stopped)")}";
    }
}
