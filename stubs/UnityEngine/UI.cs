// Stand-in for Unity's UI, event system and events: Button with an onClick event, Text, Image,
// pointer events. Nothing is drawn: the example reads the texts and calls the pointer methods.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static readonly Material defaultMaterial = new Material { name = "Default UI Material" };

        [SerializeField]
        Material m_Material;

        public Color color { get; set; } = Color.white;

        public Material material
        {
            get { return m_Material ?? defaultMaterial; }
            set { m_Material = value; }
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Empty in this stub, as OnPointerUp is. In Unity's Selectable, pointer down and up switch
        /// the button's pressed state, which drives its colour or sprite transition.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any click invokes onClick in this stub, since the event data carries no mouse
            // button. Unity's Button ignores clicks that are not made with the left button.
            if (IsLive)
                onClick.Invoke();
        }
    }
}
