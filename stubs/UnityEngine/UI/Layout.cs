// Stand-in for Unity's UI layout (UnityEngine.RectOffset, UnityEngine.UI layout groups): they keep their settings; no layouting is done.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int _top;
        [SerializeField] private int _bottom;

        public RectOffset()
        {
        }

        /// <summary>top + bottom.</summary>
        public int vertical
        {
            get { return _top + _bottom; }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private RectOffset _padding = new RectOffset();

        public RectOffset padding
        {
            get { return _padding; }
            set { _padding = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    /// <summary>
    /// Empty here, so children keep the positions they were given, unlike Unity, where this group
    /// stacks them vertically using padding and spacing.
    /// </summary>
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] private Vector2 _spacing;
        [SerializeField] private int _constraintCount = 2;

        public Vector2 spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        /// <summary>Number of columns of the game's fixed-column grid.</summary>
        public int constraintCount
        {
            get { return _constraintCount; }
            set { _constraintCount = value; }
        }
    }
}
