// Stand-in for the Unity engine (UnityEngine.Playables.PlayableDirector, PlayableAsset, UnityEngine.Timeline.TimelineAsset): keeps the asset given and the play state; nothing is played over time.
using UnityEngine;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    /// <summary>Base of playable assets such as timelines.</summary>
    public abstract class PlayableAsset : ScriptableObject
    {
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; }

        /// <summary>Starts the current asset; it stays playing, as a timeline's own events are called by the host.</summary>
        public void Play() => state = PlayState.Playing;
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : UnityEngine.Playables.PlayableAsset
    {
    }
}
