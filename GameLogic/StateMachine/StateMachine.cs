/*
 * Drives the game's screens. It starts on the main menu by loading its scene and creating its
 * state, forwards per-frame update and GUI calls to the current state, and leaves the main menu
 * for other screens by name. It owns the tooltip and dialogue panels used by the states. A
 * language switch reloads localized text and refreshes the current state.
 */
using System;
using DataBaseLib;
using UnityEngine.SceneManagement;

namespace GameLogic
{
    public class StateMachine : IStateMachine
    {
        public const string MainMenuStateName = "MainMenu";

        public readonly StateMachineData StateMachineData;
        private readonly TooltipPanelGui TooltipPanelGui;
        private readonly DialoguePanelGui DialoguePanelGui;
        /// <summary>
        /// Null after the main menu is left for another screen; update and GUI calls then skip the
        /// state.
        /// </summary>
        private State CurrentState;

        public string CurrentStateName { get; private set; }

        public StateMachine(StateMachineData stateMachineData)
        {
            StateMachineData = stateMachineData;
            TooltipPanelGui = TooltipPanelGui.Find();
            DialoguePanelGui = DialoguePanelGui.Find(this);
            SetMainMenuState();
        }

        private void SetMainMenuState()
        {
            SceneManager.LoadScene(MainMenuStateName);
            CurrentState = new MainMenuState(StateMachineData, this);
            CurrentStateName = MainMenuStateName;
            // Texts are filled before OnEnter plays the entry animations.
            CurrentState.RefreshLocalization();
            CurrentState.OnEnter(AnimationTriggerType.Show, AnimationTriggerType.Hide, AnimationTriggerType.Hide);
        }

        // The store, the level menu and the editor are screens that this part of the game does not hold:
        // the main menu is left and the screen asked for is recorded.
        private void SetScreen(string name)
        {
            CurrentState.OnExit(true, true, true);
            // Called before the reference is dropped, since the black panel is reached through the
            // state.
            CurrentState.GetBlackZtmlPanelGui().SetVisible(true, false);
            CurrentState = null;
            CurrentStateName = name;
        }

        public void OnUpdate(float elapse)
        {
            // The dialogue panel keeps updating even when there is no current state.
            DialoguePanelGui.OnUpdate(elapse);
            if (CurrentState != null)
                CurrentState.OnUpdate(elapse);
        }

        public void OnGui()
        {
            // Copied so the later check can tell whether OnGui or OnCheatGui replaced or cleared
            // the state.
            var state = CurrentState;
            if (state == null)
                return;

            state.OnGui();
            // OnCheatGui runs only when cheats are enabled. The main menu is re-entered only if it
            // returns true and the state is unchanged; if the cheat GUI moved to another screen,
            // that move stands.
            if (StateMachineData.CheatManager.CheatEnabled && state.OnCheatGui() && CurrentState == state)
                SetMainMenuState();
        }

        public void SetStoreState()
        {
            SetScreen("Store");
        }

        public void SetEditorState()
        {
            SetScreen("Editor");
        }

        public void SetLevelMenuState(int levelIndex)
        {
            // The index survives only inside the screen name, e.g. level 4 gives LevelMenu 4.
            SetScreen("LevelMenu " + levelIndex);
        }

        public void ShowDialoguePanel(string text, Action yesAction)
        {
            DialoguePanelGui.Show(text, yesAction);
        }

        public void SwitchLanguage(string languageId)
        {
            // Must come before LoadLocalization, which builds its folder path from this id.
            StateMachineData.SettingsManager.LanguageId.Value = languageId;
            StateMachineData.LoadLocalization();
            if (CurrentState != null)
                CurrentState.RefreshLocalization();
        }

        public void ShowTooltipPanel(LocalizedTextType type, GameObjectGui owner)
        {
            // The text is in the current language, and the panel is placed at the owner's global
            // position.
            TooltipPanelGui.Show(StateMachineData.GetLocalizedText(type), owner.GetGlobalRealPosition());
        }

        public void HideTooltipPanel()
        {
            TooltipPanelGui.Hide();
        }
    }
}
