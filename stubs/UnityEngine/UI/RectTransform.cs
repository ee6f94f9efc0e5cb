// Stand-in for Unity's UI transform (UnityEngine.RectTransform): a Transform with an anchored position and a size.
namespace UnityEngine
{
    /// <summary>
    /// Anchors are taken to sit at the parent's pivot, so <see cref="anchoredPosition"/> is the local
    /// position's x and y. The pivot is the centre.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 _sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        /// <summary>The rectangle in local space, centred on the pivot.</summary>
        public Rect rect
        {
            get { return new Rect(-_sizeDelta.x / 2f, -_sizeDelta.y / 2f, _sizeDelta.x, _sizeDelta.y); }
        }
    }
}
