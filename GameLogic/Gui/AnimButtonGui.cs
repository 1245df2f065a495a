/*
 * Wraps a Unity UI Button so that it grows slightly while hovered and eases back when the pointer
 * leaves. AnimButtonBehaviour sits on the same GameObject: it records hover from pointer events
 * and forwards drag start and end to an optional listener. AnimButtonGui polls that hover flag on
 * each OnUpdate, eases a MoveableFloat toward 1.1 or 1, and writes the result to the transform
 * scale. The owning panel must call OnUpdate every frame for the animation to run.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
    public interface IDragListener
    {
        void OnStartDrag();
        void OnEndDrag();
    }

    public class AnimButtonBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Set by pointer enter and exit events. Nothing is notified; AnimButtonGui.GetOver reads
        /// it each frame.
        /// </summary>
        public bool Over;
        public IDragListener DragListener;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Over = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Over = false;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (DragListener != null)
                DragListener.OnStartDrag();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (DragListener != null)
                DragListener.OnEndDrag();
        }
    }

    public class AnimButtonGui : ImageGui
    {
        private const float OverScale = 1.1f;
        private const float ScaleSpeed = 2;

        private readonly Button Button;
        private readonly AnimButtonBehaviour Behaviour;
        private readonly MoveableFloat Scale = new MoveableFloat(1);

        public AnimButtonGui(GameObject gameObject)
            : base(gameObject)
        {
            Button = gameObject.GetComponent<Button>();
            Behaviour = gameObject.GetComponent<AnimButtonBehaviour>();
        }

        public void SetClickAction(Action action)
        {
            // Clearing the listeners first means each call replaces the previous action instead of
            // adding another one.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(() => action());
        }

        public void SetEnable(bool enable)
        {
            Button.interactable = enable;
        }

        public void SetText(string text)
        {
            // Looks up the child named Text on every call, and throws if it is missing.
            new TextGui(GetChild("Text")).SetText(text);
        }

        public virtual bool GetOver()
        {
            return Behaviour.Over;
        }

        public void SetDragListener(IDragListener dragListener)
        {
            Behaviour.DragListener = dragListener;
        }

        public virtual void OnUpdate(float elapse)
        {
            var scale = GetOver() ? OverScale : 1;
            // A new move starts only after the current one finishes. A hover change in the middle
            // of an animation is therefore picked up on a later frame.
            if (!Scale.IsMoving && Scale.Current != scale)
                Scale.MoveTo(scale, ScaleSpeed, Helper.Slow);

            Scale.OnUpdate(elapse);
            // Only X and Y are scaled; Z stays at 1.
            GameObject.transform.localScale = new Vector3(Scale.Current, Scale.Current, 1);
        }

        public void ShowAnimation()
        {
            // Snaps the scale to 0. On the next OnUpdate the scale is not moving and differs from
            // its target, so it grows back to 1, or to 1.1 if hovered.
            Scale.Set(0);
        }
    }
}
