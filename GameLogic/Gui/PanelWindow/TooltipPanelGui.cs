/*
 * Two small overlays bound to scene objects found by name. TooltipPanelGui shows a text at a world
 * position. DialoguePanelGui asks a yes/no question and runs a stored action when Yes is clicked.
 * The dialogue's buttons are wired once in its constructor, so each question only needs a call to
 * Show.
 */
using System;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class TooltipPanelGui : AnimGameObjectGui
    {
        private readonly TextGui Text;

        private TooltipPanelGui(GameObject gameObject)
            : base(gameObject)
        {
            Text = new TextGui(GetChild("Text"));
        }

        public static TooltipPanelGui Find()
        {
            return new TooltipPanelGui(RenderHelper.Find("TooltipPanelGui"));
        }

        public void Show(string text, Vector2 position)
        {
            Text.SetText(text);
            // The position is in world space, set through transform.position.
            SetGlobalRealPosition(position);
            Show();
        }
    }

    public class DialoguePanelGui : WindowPanelGui
    {
        private readonly TextGui Text;
        private readonly TooltipAnimButtonGui YesButton;
        private readonly TooltipAnimButtonGui NoButton;
        /// <summary>
        /// Replaced on each Show. No only hides the dialogue and never calls it.
        /// </summary>
        private Action YesAction;

        private DialoguePanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
            : base(gameObject)
        {
            Text = new TextGui(GetChild("Text"));
            YesButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipDialogYes, stateMachine, GetChild("YesButton"));
            NoButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipDialogNo, stateMachine, GetChild("NoButton"));
            YesButton.SetClickAction(OnYesClick, SoundType.Click1);
            NoButton.SetClickAction(Hide, SoundType.Click1);
        }

        public static DialoguePanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            return new DialoguePanelGui(stateMachine, RenderHelper.Find("DialoguePanelGui"));
        }

        public void Show(string text, Action yesAction)
        {
            Text.SetText(text);
            YesAction = yesAction;
            Show();
        }

        private void OnYesClick()
        {
            // Hides before running the action, so an action that calls Show again on this dialogue
            // leaves it visible.
            Hide();
            YesAction();
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            YesButton.OnUpdate(elapse);
            NoButton.OnUpdate(elapse);
        }
    }
}
