// Stand-in for the Wwise Unity integration (AK.Wwise.Event): an event reference by name; AudioManagerBase imports the AK.Wwise namespace, this is its one type.
using UnityEngine;

namespace AK.Wwise
{
    /// <summary>An event chosen in the inspector, posted and stopped through AkSoundEngine.</summary>
    [System.Serializable]
    public class Event
    {
        public string Name;

        public uint Id => AkSoundEngine.GetIDFromString(Name);

        public uint Post(GameObject gameObject)
        {
            return AkSoundEngine.PostEvent(Name, gameObject);
        }

        public void Stop(GameObject gameObject, int transitionDuration = 0)
        {
            AkSoundEngine.ExecuteActionOnEvent(Id, AkActionOnEventType.AkActionOnEventType_Stop, gameObject, transitionDuration, AkCurveInterpolation.AkCurveInterpolation_Linear);
        }
    }
}
