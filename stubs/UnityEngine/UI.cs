// Stand-in for Unity's UI, Events and EventSystems (part of the engine, a host that cannot run here):
// components keep their state; the host example sends the pointer and drag events.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction action)
        {
            Listeners.Add(action);
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        public void Invoke()
        {
            foreach (var action in Listeners.ToArray())
                action();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// Unity measures the font; here each character counts half the font size: 10 at 14 give
        /// 70.
        /// </summary>
        public float preferredWidth => text.Length * fontSize / 2f;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public bool interactable { get; set; } = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity also skips the click when the button is inactive; this stub checks only
            // interactable.
            if (interactable)
                onClick.Invoke();
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}
