// Stand-in for Unity's UI layout (UnityEngine.UI): LayoutGroup, GridLayoutGroup and ScrollRect keep the
// values set and lay out or scroll nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] RectOffset paddingField = new RectOffset();

        public RectOffset padding
        {
            get { return paddingField; }
            set { paddingField = value; }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 cellSizeField = new Vector2(100f, 100f);
        [SerializeField] Vector2 spacingField = Vector2.zero;
        [SerializeField] int constraintCountField = 2;

        public Vector2 cellSize
        {
            get { return cellSizeField; }
            set { cellSizeField = value; }
        }

        public Vector2 spacing
        {
            get { return spacingField; }
            set { spacingField = value; }
        }

        public int constraintCount
        {
            get { return constraintCountField; }
            set { constraintCountField = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        /// 1 is the top of the content, 0 the bottom.
        public float verticalNormalizedPosition { get; set; }
    }
}
