// Stand-in for the Unity engine (UnityEngine.ParticleSystem): keeps whether it is playing; no particles.
using UnityEngine;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
