// Stand-in of the Unity engine for this build (not Unity): UI components, UnityEvents and the event
// system types a pointer click goes through.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Rect rect;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> mListeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction call) { mListeners.Remove(call); }
        public void RemoveAllListeners() { mListeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction a in mListeners.ToArray()) a();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { mListeners.Remove(call); }
        public void RemoveAllListeners() { mListeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in mListeners.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerPress;
        public Vector2 position;
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick
    }

    /// <summary>Calls its entries' callbacks for the events they name (here: clicks).</summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == EventTriggerType.PointerClick) e.callback.Invoke(eventData);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private RectTransform mRect;

        public Color color = Color.white;
        public Material material;

        /// <summary>Holds the rect the host gives the element.</summary>
        public RectTransform rectTransform { get { return mRect ?? (mRect = new RectTransform()); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
        public bool fillClockwise = true;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }

    public class CanvasScaler : Behaviour
    {
        /// <summary>
        /// Unity's CanvasScaler starts at 800 by 600.
        /// </summary>
        public Vector2 referenceResolution = new Vector2(1920, 1080);
    }
}
