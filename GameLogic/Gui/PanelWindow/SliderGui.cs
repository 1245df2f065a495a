/*
 * Implements a draggable slider: SliderGui builds a button from its child object and a
 * SliderController that receives the button's drag events. While a drag is active, the controller
 * moves the button with the mouse on each frame and converts the button's position on one axis
 * into a value clamped to 0..1. It then snaps the button back onto that axis and reports the value
 * through start, process and end callbacks.
 */
using Assets.Scripts.AssetBundles;
using DataBaseLib;
using System;
using UnityEngine;
namespace GameLogic
{
    public class SliderButtonGui : AnimButtonGui
    {
        /// <summary>
        /// Set by the controller on every update so the button stays shown as hovered while it is
        /// dragged, even when the pointer leaves it.
        /// </summary>
        public bool ForceOver;
        public SliderButtonGui(GameObject gameObject) : base(gameObject)
        {
        }

        public override bool GetOver()
        {
            return base.GetOver() || ForceOver;
        }
    }
    public class SliderController : IDragListener
    {
        public enum SliderControllerType { Horisontal, Vertical };
        readonly SliderButtonGui Button;
        readonly SliderControllerType Type;
        bool Drag = false;
        readonly LinearBijectionSimple Bijection;
        /// <summary>
        /// Last slide value, limited to 0..1 by SetSlidePosition.
        /// </summary>
        float SlidePositionValue;

        Vector2 StartRealPosition;
        /// <summary>
        /// Offset from the mouse to the button at drag start, so the button keeps its grab point
        /// instead of jumping under the cursor.
        /// </summary>
        Vector2 MouseRealDelta;
        Action<float> OnDradStartAction;
        Action<float> OnDradProcessAction;
        Action<float> OnDradEndAction;

        public SliderController(SliderButtonGui button, float minValue, float maxValue, SliderControllerType type)
        {
            Button = button;
            Type = type;
            Bijection = new LinearBijectionSimple(minValue, maxValue, 0.0f, 1.0f);
        }

        public float SlidePosition
        {
            get { return SlidePositionValue; }
            set { SetSlidePosition(value); }
        }


        /// <summary>
        /// With the button at real x 300 and the mouse at 310, the delta is -10; when the mouse
        /// reaches 350, OnUpdate places the button at 340.
        /// </summary>
        public void OnStartDrag()
        {
            Drag = true;
            StartRealPosition = Button.GetGlobalRealPosition();
            MouseRealDelta = StartRealPosition - GuiHelper.GetMouseRealPosition();
            if (OnDradStartAction != null)
            {
                OnDradStartAction(SlidePosition);
            }
        }

        public void OnEndDrag()
        {
            Drag = false;
            if (OnDradEndAction != null)
            {
                OnDradEndAction(SlidePosition);
            }
        }

        public void OnUpdate(float elapse)
        {
            Button.ForceOver = Drag;
            if (Drag)
            {
                // The button is first placed freely at the mouse, then its virtual position is
                // read back and mapped to a slide value. SetSlidePosition then rewrites the
                // position, pinning the other axis to 0 and the chosen axis to the clamped range.
                var mousePos = GuiHelper.GetMouseRealPosition();
                var newPos = mousePos + MouseRealDelta;
                Button.SetGlobalRealPosition(newPos);
                var localPos = Button.GetVirtualPosition();
                float slidePosition = 0.0f;
                switch (Type)
                {
                    case SliderControllerType.Horisontal:
                        slidePosition = Bijection.MapToSpace2(localPos.x);
                        break;

                    case SliderControllerType.Vertical:
                        slidePosition = Bijection.MapToSpace2(localPos.y);
                        break;

                }

                SetSlidePosition(slidePosition);
                if (OnDradProcessAction != null)
                {
                    OnDradProcessAction(SlidePosition);
                }
            }
        }

        public void SetDragAction(Action<float> onDradStartAction, Action<float> onDradProcessAction, Action<float> onDradEndAction)
        {
            OnDradStartAction = onDradStartAction;
            OnDradProcessAction = onDradProcessAction;
            OnDradEndAction = onDradEndAction;
        }

        void SetSlidePosition(float slidePosition)
        {
            // Clamping comes first, so a drag past either end stops at the limit: 1.3 becomes 1.0,
            // and the button is placed for 1.0.
            Utils.Helper.LimitDownUp(ref slidePosition, 0.0f, 1.0f);
            SlidePositionValue = slidePosition;
            var position = new Vector2();
            switch (Type)
            {
                case SliderControllerType.Horisontal:
                    position = new Vector2(Bijection.MapToSpace1(slidePosition), 0.0f);
                    break;

                case SliderControllerType.Vertical:
                    position = new Vector2(0.0f, Bijection.MapToSpace1(slidePosition));
                    break;
            }
            Button.SetVirtualPosition(position);
        }
    }

    public class SliderGui : GameObjectGui
    {
        readonly SliderButtonGui Button;
        readonly SliderController SliderController;
        public SliderGui(float minValue, float maxValue, SliderController.SliderControllerType type, GameObject gameObject) : base(gameObject)
        {
            Button = new SliderButtonGui(GetChild("Button"));
            SliderController = new SliderController(Button, minValue, maxValue, type);

            Button.SetDragListener(SliderController);
        }

        public float SlidePosition
        {
            get { return SliderController.SlidePosition; }
            set { SliderController.SlidePosition = value; }
        }

        public void OnUpdate(float elapse)
        {
            // Both the button and the controller must be ticked for a drag to be detected and to
            // move the button.
            Button.OnUpdate(elapse);
            SliderController.OnUpdate(elapse);
        }

        public void SetDragAction(Action<float> onDradStartAction, Action<float> onDradProcessAction, Action<float> onDradEndAction)
        {
            SliderController.SetDragAction(onDradStartAction, onDradProcessAction, onDradEndAction);
        }
    }
}
