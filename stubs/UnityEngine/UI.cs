// Stand-in for Unity's UI system (UnityEngine.UI: Graphic, Image, Text, Button, Slider, GraphicRaycaster,
// HorizontalLayoutGroup, LayoutElement), its events (UnityEngine.Events) and its pointer events
// (UnityEngine.EventSystems, with an EventTrigger that holds what a scene wires to press, release and
// drag). A text that changes on an active object is printed as "object: text".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<Delegate> calls = new List<Delegate>();

        // As in Unity, a call whose target object has been destroyed is skipped.
        protected void Dispatch(params object[] args)
        {
            foreach (var d in calls.ToList())
                if (!(d.Target is Object o) || o) d.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => Dispatch();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => Dispatch(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>What a scene wires to an object's pointer down, pointer up and drag.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public UnityEvent pointerDown = new UnityEvent(), pointerUp = new UnityEvent(), drag = new UnityEvent();
        public void OnPointerDown(PointerEventData eventData) => pointerDown.Invoke();
        public void OnPointerUp(PointerEventData eventData) => pointerUp.Invoke();
        public void OnDrag(PointerEventData eventData) => drag.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget = true;
        // Each has its own material, so a clone's fades leave its prefab's alone.
        [NonSerialized] public Material material = new Material();
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set { if (m_Text != value && go.activeInHierarchy) Host.Print(name + ": " + value); m_Text = value; }
        }
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Slider : Behaviour
    {
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class GraphicRaycaster : Behaviour { }
    public class HorizontalLayoutGroup : Behaviour { }
    public class LayoutElement : Behaviour { public float minWidth = -1; }
}
