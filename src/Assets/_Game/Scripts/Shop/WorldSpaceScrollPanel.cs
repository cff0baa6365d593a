/*
 * Wraps a ScrollRect and relays its value changes and drag events through plain delegates. It also
 * lets other code read or set the scroll velocity, stop the scroll, and parent objects under its
 * content. ScrollValueChange subscribers, such as the shop controllers, run on every scroll
 * movement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WorldSpaceScrollPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public System.Action<PointerEventData> BeginDrag;
    public System.Action<PointerEventData> Drag;
    public System.Action<PointerEventData> EndDrag;
    public System.Action ScrollValueChange;

    [SerializeField] private ScrollRect scroll;
    [SerializeField] private RectTransform contentParent;
    public Transform ContentParent
    {
        get
        {
            return contentParent;
        }
    }

    private void OnEnable()
    {
        // RemoveAllListeners clears every runtime listener, including ones added elsewhere, so
        // enabling again never doubles the callback.
        scroll.onValueChanged.RemoveAllListeners();
        scroll.onValueChanged.AddListener(OnScrollValueChanged);
    }

    private void OnDisable()
    {
        scroll.onValueChanged.RemoveListener(OnScrollValueChanged);
    }

    private void OnScrollValueChanged(Vector2 value)
    {
        if (ScrollValueChange != null)
        {
            ScrollValueChange();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (BeginDrag != null)
        {
            BeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Drag != null)
        {
            Drag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (EndDrag != null)
        {
            EndDrag(eventData);
        }
    }

    public Vector2 GetScrollVelocity()
    {
        return scroll.velocity;
    }

    public void SetScrollVelocity(Vector2 vel)
    {
        scroll.velocity = vel;
    }

    public void StopMovement()
    {
        scroll.StopMovement();
        // Also sets wheel sensitivity to zero, so mouse-wheel input stops scrolling the panel
        // after this call.
        scroll.scrollSensitivity = 0f;
    }

    public void ChildToScroll(Transform child)
    {
        child.SetParent(ContentParent);
    }
}
