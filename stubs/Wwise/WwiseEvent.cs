// Stand-in for the Wwise Unity integration (AK.Wwise.Event): AudioManagerBase imports the AK.Wwise namespace, this is its one type; the game calls none of its members.
namespace AK.Wwise
{
    /// <summary>An event chosen in the inspector; kept only so the namespace exists.</summary>
    [System.Serializable]
    public class Event
    {
    }
}
