// Stand-in for Unity's event system (UnityEngine.EventSystems): the drag threshold and the drag
// handler interfaces that the host's drags (Host.Drag) call.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps only a drag threshold, the last enabled event system and a pointer delta. Unlike
    /// Unity's, BaseEventData drops its event system.
    /// </summary>
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public int pixelDragThreshold = 10;

        public static EventSystem current { get; private set; }

        private void OnEnable() { current = this; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler { }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
