// Stand-in for the Unity engine (UnityEngine.Renderer, SpriteRenderer, ParticleSystemRenderer, Sprite, Material): renderers hold their state, nothing is drawn.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>Blank placeholder art: only its name.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>Blank placeholder material: only its name.</summary>
    public class Material : Object
    {
    }

    /// <summary>Holds what a renderer would draw with.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>The material as set; no per-renderer copy is made.</summary>
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
