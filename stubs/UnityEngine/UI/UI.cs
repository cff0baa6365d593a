// Stand-in for Unity UI (UnityEngine.UI) and the canvas group: graphics hold their text, sprite,
// colour and fill; buttons and scroll views take the host's clicks and drags (Host.Click, Host.Drag).
// Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>Interactable itself and under no canvas group that is not.</summary>
        public bool IsInteractable()
        {
            if (!interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                    return false;
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public float scrollSensitivity = 1f;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        private Vector2 normalized = new Vector2(0f, 1f);

        public Vector2 velocity { get; set; }

        public float verticalNormalizedPosition
        {
            get { return normalized.y; }
            set { normalized.y = Mathf.Clamp01(value); }
        }

        public void StopMovement() { velocity = Vector2.zero; }

        /// <summary>A drag by the host: the drag handlers on this object are told, the content moves, the value changes.</summary>
        internal void Drag(Vector2 delta)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { delta = delta };
            foreach (IBeginDragHandler h in GetComponents<IBeginDragHandler>())
                h.OnBeginDrag(data);
            if (content != null)
                content.anchoredPosition = content.anchoredPosition + delta;
            velocity = delta / Time.unscaledDeltaTime;
            onValueChanged.Invoke(normalized);
            foreach (IDragHandler h in GetComponents<IDragHandler>())
                h.OnDrag(data);
            foreach (IEndDragHandler h in GetComponents<IEndDragHandler>())
                h.OnEndDrag(data);
            velocity = Vector2.zero;
        }
    }
}
