// Stand-in for Unity's canvas components (UnityEngine.Canvas, CanvasGroup, UnityEngine.UI.CanvasScaler): they keep their settings; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool pixelPerfect { get; set; }

        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;

        /// <summary>Clamped to 0..1.</summary>
        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Only keeps settings; Unity's CanvasScaler also sets the canvas scale factor each update,
    /// which never happens here.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private Vector2 _referenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float _referencePixelsPerUnit = 100f;

        public Vector2 referenceResolution
        {
            get { return _referenceResolution; }
            set { _referenceResolution = value; }
        }

        public float referencePixelsPerUnit
        {
            get { return _referencePixelsPerUnit; }
            set { _referencePixelsPerUnit = value; }
        }
    }
}
