/*
 * Help window with a caption, one instruction text and an OK button whose tooltip is the
 * close-window text. SetListener routes OK clicks, with a click sound, to the listener. The texts
 * stay unset until RefreshLocalization is called.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class HelpPanelGui : WindowPanelGui
    {
        private readonly ILocalizer Localizer;
        private readonly TextGui Caption;
        private readonly TextGui Text;
        private readonly TooltipAnimButtonGui OkButton;

        private HelpPanelGui(IStateMachineShowTooltipPanel stateMachine, ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            Caption = new TextGui(GetChild("Caption"));
            Text = new TextGui(GetChild("Text"));
            OkButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipCloseWindow, stateMachine, GetChild("OkButton"));
        }

        public static HelpPanelGui Find(IStateMachine stateMachine, StateMachineData stateMachineData)
        {
            // Arguments are passed in a different order from the constructor: IStateMachine
            // becomes the tooltip state machine and StateMachineData the localizer.
            return new HelpPanelGui(stateMachine, stateMachineData, RenderHelper.Find("HelpPanelGui"));
        }

        public void SetListener(IListener listener)
        {
            OkButton.SetClickAction(listener.OnHelpOkButtonClick, SoundType.Click1);
        }

        public void RefreshLocalization()
        {
            Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.HelpMenuCaption));
            Text.SetText(Localizer.GetLocalizedText(LocalizedTextType.Instruction1Gameplay1));
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            // Needed every frame for the OK button's hover scale and tooltip.
            OkButton.OnUpdate(elapse);
        }

        public interface IListener
        {
            void OnHelpOkButtonClick();
        }
    }
}
