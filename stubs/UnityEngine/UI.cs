// Stand-in for Unity's UI (UnityEngine.UI graphics, Button, ScrollRect), its event system
// (UnityEngine.EventSystems) and UnityEvent: a press or release goes to the topmost raycast
// target under the pointer (a ScrollRect that takes the press is dragged), as Engine.Step routes it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        string value = "";
        public Font font;
        public string text
        {
            get => value;
            set { this.value = value; Engine.Log("Text " + name + ": " + value); }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    /// <summary>Scrolls its content sideways: at 0 the content's left edge meets its own, at 1 the right edges meet.</summary>
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        float position;
        public float horizontalNormalizedPosition
        {
            get => position;
            set
            {
                position = value;
                if (content == null) return;
                float range = content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x;
                content.localPosition = new Vector3(range / 2 - value * range, content.localPosition.y, 0);
            }
        }

        // Dragged (when the press lands on it first): the content follows the pointer from where the press began and
        // goes back there on release. Each move sends onValueChanged (listeners with a set argument).
        public Events.UnityEvent onValueChanged = new Events.UnityEvent();
        [NonSerialized] Vector2 pointerStart;
        [NonSerialized] Vector3 contentStart;
        internal void BeginDrag(Vector2 at) { pointerStart = at; contentStart = content.localPosition; }
        internal void Drag(Vector2 at, bool end)
        {
            var to = end ? contentStart : contentStart + (Vector3)(at - pointerStart);
            if (to == content.localPosition) return;
            content.localPosition = to;
            onValueChanged.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>Pointer-down and pointer-up handlers that a scene wires to an object.</summary>
    public class EventTrigger : Behaviour
    {
        public Action pointerDown, pointerUp;
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled);

        /// <summary>Active raycast-target graphics whose screen rect holds the point, topmost (last drawn) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (var go in Engine.AllObjects().AsEnumerable().Reverse())
                if (go.transform is RectTransform rt && go.GetComponent<UI.Graphic>() is UI.Graphic g && g.enabled && g.raycastTarget
                    && rt.ScreenRect().Contains(eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = go });
        }
    }
}
