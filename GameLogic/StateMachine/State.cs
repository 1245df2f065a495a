/*
 * Declares what screens can ask of the state machine, and the base class for a screen state.
 * Tooltip show and hide form their own interface, and MainTopRightPanelGui receives only that
 * part. The machine calls RefreshLocalization and then OnEnter when it enters a state, OnUpdate
 * and OnGui each frame, and OnExit when it leaves.
 */
using System;
using DataBaseLib;

namespace GameLogic
{
    public interface IStateMachineShowTooltipPanel
    {
        void ShowTooltipPanel(LocalizedTextType type, GameObjectGui owner);
        void HideTooltipPanel();
    }

    public interface IStateMachine : IStateMachineShowTooltipPanel
    {
        void SetStoreState();
        void SetEditorState();
        void SetLevelMenuState(int levelIndex);
        void ShowDialoguePanel(string text, Action yesAction);
        void SwitchLanguage(string languageId);
    }

    public abstract class State
    {
        public readonly StateMachineData StateMachineData;
        public readonly IStateMachine StateMachine;

        protected State(StateMachineData stateMachineData, IStateMachine stateMachine)
        {
            StateMachineData = stateMachineData;
            StateMachine = stateMachine;
        }

        public abstract void RefreshLocalization();
        public abstract void OnUpdate(float elapse);
        /// <summary>
        /// The three triggers are entry animations for the close, left-arrow and right-arrow
        /// buttons; the main menu gets Show, Hide, Hide.
        /// </summary>
        public abstract void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation,
            AnimationTriggerType rightArrowButtonAnimation);
        public abstract void OnGui();
        /// <summary>
        /// True asks the machine to re-enter the main menu.
        /// </summary>
        public abstract bool OnCheatGui();
        public abstract BlackZtmlPanelGui GetBlackZtmlPanelGui();
        /// <summary>
        /// Each flag says whether that button is hidden on exit; leaving for another screen passes
        /// true for all three.
        /// </summary>
        public abstract void OnExit(bool hideCloseButton, bool hideLeftArrowButton, bool hideRightArrowButton);
    }
}
