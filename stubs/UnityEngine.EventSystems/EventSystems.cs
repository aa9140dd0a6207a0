// Stand-in for Unity's event system types (UnityEngine.EventSystems): UIBehaviour, the pointer and drag
// handler interfaces and PointerEventData. No event system raycasts or sends events: a test builds a
// PointerEventData and calls the handler as the event system would.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public int pointerId { get; set; }

        /// Screen position of the pointer, in pixels.
        public Vector2 position { get; set; }

        /// The camera of the canvas that was pressed; null for an overlay canvas.
        public Camera pressEventCamera { get; set; }
    }
}
