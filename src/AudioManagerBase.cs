/*
 * Wraps Wwise sound engine calls so events can be posted, stopped, paused or resumed by name,
 * either on this manager's own GameObject or on a given one. Stop, pause and resume turn the event
 * name into its Wwise ID with GetIDFromString and pass it to ExecuteActionOnEvent. Delayed
 * variants capture their arguments in a lambda and run it from a coroutine on this MonoBehaviour,
 * so the delay only runs while this component stays active. The bank name constants and bank ID
 * fields are protected and are not read here.
 */
using AK.Wwise;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AudioManagerBase : MonoBehaviour
{
    protected const string INIT_BANK = "Init";
    protected const string MAIN_BANK = "Main_Game";

    protected uint _initsoundbankId;
    protected uint _soundbankId;

    public uint? PlayEvent( string eventName)
    {
        return AkSoundEngine.PostEvent(eventName, gameObject);
    }

    public uint PlayEvent(string eventName, GameObject targetGo)
    {
        return AkSoundEngine.PostEvent(eventName, targetGo);
    }

    public void PlayEvent(string eventName, GameObject targetGo, float delay)
    {
        UnityAction tempFuncToCall = () => AkSoundEngine.PostEvent(eventName, targetGo);
        StartCoroutine(ExecuteAfterDelay(delay, tempFuncToCall));
    }

    /// <summary>
    /// The event is posted at once; the stop is sent after delay seconds and fades out over fadeout
    /// milliseconds on a sine curve.
    /// </summary>
    public void PlayEventAndForceStop(string eventName, GameObject targetGo, int fadeout, float delay)
    {
        AkSoundEngine.PostEvent(eventName, targetGo);
        // The ID is worked out now, so the delayed lambda captures the ID and not the name. The
        // stop applies to every playing instance of this event on targetGo, not only the one just
        // posted.
        uint eventId = AkSoundEngine.GetIDFromString(eventName);

        UnityAction tempFuncToCall = () => AkSoundEngine.ExecuteActionOnEvent(eventId, AkActionOnEventType.AkActionOnEventType_Stop, targetGo, fadeout, AkCurveInterpolation.AkCurveInterpolation_Sine);
        StartCoroutine(ExecuteAfterDelay(delay, tempFuncToCall));
    }

    public void StopEvent(string eventName, int fadeout)
    {
        uint eventId = AkSoundEngine.GetIDFromString(eventName);
        // This targets the manager's own GameObject, so instances posted on other objects keep
        // playing.
        AkSoundEngine.ExecuteActionOnEvent(eventId, AkActionOnEventType.AkActionOnEventType_Stop, gameObject, fadeout, AkCurveInterpolation.AkCurveInterpolation_Sine);
    }

    public void StopEvent(string eventName, GameObject targetGo)
    {
        uint eventId = AkSoundEngine.GetIDFromString(eventName);
        // No fade time or curve is given, so the overload's default transition is used.
        AkSoundEngine.ExecuteActionOnEvent(eventId, AkActionOnEventType.AkActionOnEventType_Stop, targetGo);
    }

    public void StopEvent(string eventName, int fadeout, GameObject targetGo)
    {
        uint eventId = AkSoundEngine.GetIDFromString(eventName);
        // Unlike the sine fades elsewhere, this fade uses a constant curve; the delayed overload
        // below uses a linear one.
        AkSoundEngine.ExecuteActionOnEvent(eventId, AkActionOnEventType.AkActionOnEventType_Stop, targetGo, fadeout, AkCurveInterpolation.AkCurveInterpolation_Constant);
    }

    public void StopEvent(string eventName, int fadeout, float delay, GameObject targetGo)
    {
        uint eventId = AkSoundEngine.GetIDFromString(eventName);

        UnityAction tempFuncToCall = () => AkSoundEngine.ExecuteActionOnEvent(eventId, AkActionOnEventType.AkActionOnEventType_Stop, targetGo, fadeout, AkCurveInterpolation.AkCurveInterpolation_Linear);
        StartCoroutine(ExecuteAfterDelay(delay, tempFuncToCall));
    }

    public void PauseEvent(string eventName, int fadeout)
    {
        uint eventId = AkSoundEngine.GetIDFromString(eventName);
        AkSoundEngine.ExecuteActionOnEvent(eventId, AkActionOnEventType.AkActionOnEventType_Pause, gameObject, fadeout, AkCurveInterpolation.AkCurveInterpolation_Sine);
    }

    public void ResumeEvent(string eventName, int fadeout)
    {
        uint eventId = AkSoundEngine.GetIDFromString(eventName);
        AkSoundEngine.ExecuteActionOnEvent(eventId, AkActionOnEventType.AkActionOnEventType_Resume, gameObject, fadeout, AkCurveInterpolation.AkCurveInterpolation_Sine);
    }

    /// <summary>
    /// A delay of zero or less still waits one frame before the action runs.
    /// </summary>
    IEnumerator ExecuteAfterDelay(float delay, UnityAction action)
    {
        yield return new WaitForSeconds(delay);

        action.Invoke();
    }
}
