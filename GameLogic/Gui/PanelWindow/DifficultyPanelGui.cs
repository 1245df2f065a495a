/*
 * Difficulty selection window with a caption and two tooltip buttons, Normal and Expert. Find
 * binds it to the scene object named DifficultyPanelGui. SetListener must be called before any
 * click; the Normal button reports GameplayMode.Normal and the Expert button reports
 * GameplayMode.Hard, each with a click sound. Show(mode) marks the current choice and plays the
 * show animation. RefreshLocalization fills the texts, and OnUpdate drives both buttons' hover
 * scaling and tooltips.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class DifficultyPanelGui : WindowPanelGui
    {
        private readonly ILocalizer Localizer;
        private readonly TextGui Caption;
        private readonly TooltipAnimButtonGui NormalButton;
        private readonly TooltipAnimButtonGui ExpertButton;

        private DifficultyPanelGui(ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            Caption = new TextGui(GetChild("Caption"));
            NormalButton = new TooltipAnimButtonGui(LocalizedTextType.DifficultyNormalDescription, stateMachine, GetChild("NormalButton"));
            ExpertButton = new TooltipAnimButtonGui(LocalizedTextType.DifficultyExpertDescription, stateMachine, GetChild("ExpertButton"));
        }

        public static DifficultyPanelGui Find(StateMachineData stateMachineData, IStateMachine stateMachine)
        {
            // StateMachineData is passed as the localizer and IStateMachine as the tooltip state
            // machine, so the two types must implement those interfaces.
            return new DifficultyPanelGui(stateMachineData, stateMachine, RenderHelper.Find("DifficultyPanelGui"));
        }

        public void SetListener(IListener listener)
        {
            NormalButton.SetClickAction(() => listener.OnDifficultyWindowClose(GameplayMode.Normal), SoundType.Click1);
            ExpertButton.SetClickAction(() => listener.OnDifficultyWindowClose(GameplayMode.Hard), SoundType.Click1);
        }

        public void Show(GameplayMode gameplayMode)
        {
            // Any mode other than Hard highlights Normal, so exactly one Selection marker is
            // active.
            NormalButton.GetChild("Selection").SetActive(gameplayMode != GameplayMode.Hard);
            ExpertButton.GetChild("Selection").SetActive(gameplayMode == GameplayMode.Hard);
            // The markers are set before the inherited parameterless Show plays the animation.
            Show();
        }

        public void RefreshLocalization()
        {
            Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.DifficultyCaption));
            NormalButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.DifficultyNormalButton));
            ExpertButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.DifficultyExpertButton));
        }

        public override void OnUpdate(float elapse)
        {
            // The buttons are updated here because nothing else calls their OnUpdate.
            base.OnUpdate(elapse);

            NormalButton.OnUpdate(elapse);
            ExpertButton.OnUpdate(elapse);
        }

        public interface IListener
        {
            void OnDifficultyWindowClose(GameplayMode gameplayMode);
        }
    }
}
