/*
 * Drives the settings screen on top of SettingsWindowPanelGui. It builds that window and an
 * expert-mode checkbox on the scene object named SettingsPanelGui and registers itself as the
 * window's listener. Most window events are forwarded unchanged to its own IListener. The
 * language, crystal and dot buttons are handled here instead: each steps to the next entry in its
 * list, wrapping to the first. The crystal and dot choices are written to SettingsManager, and the
 * language switch is passed to the state machine. SetListener must be called before any
 * interaction, because every forwarded event and the checkbox use the stored listener.
 */
using Assets.Scripts.AssetBundles;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// Implements the window's listener interface itself but is not a panel; visibility and updates
    /// are passed through to the wrapped window.
    /// </summary>
    public class SettingsPanelGui : SettingsWindowPanelGui.IListener
    {
        private readonly SettingsWindowPanelGui SettingsWindowPanelGui;
        private readonly CheckboxGui ExpertModeCheckbox;
        private readonly IStateMachine StateMachine;
        private readonly ApplicationConfig ApplicationConfig;
        private readonly SettingsManager SettingsManager;
        private readonly ProfileManager ProfileManager;
        private IListener Listener;

        private SettingsPanelGui(SettingsWindowPanelGui.StateType stateType, IStateMachine stateMachine, ApplicationConfig applicationConfig,
            SettingsManager settingsManager, LateSettingsManager lateSettingsManager, CursorManager cursorManager, AssetBundleManager assetBundleManager,
            ResourceReferenceManager resourceReferenceManager, StateMachineData stateMachineData, GameObject gameObject)
        {
            StateMachine = stateMachine;
            ApplicationConfig = applicationConfig;
            SettingsManager = settingsManager;
            // Only the profile manager is kept from StateMachineData. RefreshButtonState reads it
            // for the checkbox state.
            ProfileManager = stateMachineData.ProfileManager;
            SettingsWindowPanelGui = new SettingsWindowPanelGui(stateType, stateMachine, assetBundleManager, applicationConfig, settingsManager,
                lateSettingsManager, cursorManager, stateMachineData, resourceReferenceManager, gameObject);
            // The checkbox is found inside the window's hierarchy, and StateMachineData serves as
            // its localizer.
            ExpertModeCheckbox = new CheckboxGui(SettingsWindowPanelGui.GetChild("ExpertModeCheckbox"), stateMachineData, LocalizedTextType.SettingsMenuExpertMode);
        }

        public static SettingsPanelGui Find(SettingsWindowPanelGui.StateType stateType, IStateMachine stateMachine, ApplicationConfig applicationConfig,
            SettingsManager settingsManager, LateSettingsManager lateSettingsManager, CursorManager cursorManager, AssetBundleManager assetBundleManager,
            ResourceReferenceManager resourceReferenceManager, StateMachineData stateMachineData)
        {
            return new SettingsPanelGui(stateType, stateMachine, applicationConfig, settingsManager, lateSettingsManager, cursorManager, assetBundleManager,
                resourceReferenceManager, stateMachineData, RenderHelper.Find("SettingsPanelGui"));
        }

        public void SetListener(IListener listener)
        {
            Listener = listener;
            // The window reports to this object, not to the listener, so the cycling buttons can
            // be handled here.
            SettingsWindowPanelGui.SetListener(this);
            // Checkbox toggles go straight to the listener with the new state.
            ExpertModeCheckbox.SetListener(listener.OnChangeExpertMode);
        }

        public void RefreshAll()
        {
            // Redraws every selection from the current settings, for example after the panel is
            // opened.
            SettingsWindowPanelGui.RefreshSelectedLanguage();
            SettingsWindowPanelGui.RefreshSelectedCrystal();
            SettingsWindowPanelGui.RefreshSelectedDot();
            SettingsWindowPanelGui.RefreshTheme();
            SettingsWindowPanelGui.RefreshSliderPosition();
        }

        public void RefreshLocalization()
        {
            SettingsWindowPanelGui.RefreshLocalization();
            ExpertModeCheckbox.RefreshLocalization();
        }

        public void RefreshButtonState()
        {
            SettingsWindowPanelGui.RefreshButtonState();
            var profile = ProfileManager.CurrentProfile;
            // With no current profile the checkbox shows unchecked.
            ExpertModeCheckbox.SetSelected(profile != null && profile.GameplayMode == GameplayMode.Hard);
        }

        public void SetVisible(bool visible)
        {
            SettingsWindowPanelGui.SetVisible(visible);
        }

        public void OnUpdate(float elapse)
        {
            SettingsWindowPanelGui.OnUpdate(elapse);
            ExpertModeCheckbox.OnUpdate(elapse);
        }

        #region SettingsWindowPanelGui.IListener

        public void OnSettingsOkButtonClick()
        {
            Listener.OnSettingsOkButtonClick();
        }

        public void OnSettingsSetSoundVolume(float volume)
        {
            Listener.OnSettingsSetSoundVolume(volume);
        }

        public void OnSettingsSetMusicVolume(float volume)
        {
            Listener.OnSettingsSetMusicVolume(volume);
        }

        public void OnChangeFullscreen(bool fullscreen)
        {
            Listener.OnChangeFullscreen(fullscreen);
        }

        public void OnChangeCustomCursor(bool customCursor)
        {
            Listener.OnChangeCustomCursor(customCursor);
        }

        public void OnChangeDarkTheme(bool darkTheme)
        {
            Listener.OnChangeDarkTheme(darkTheme);
            // Theme and dot are redrawn after the listener applies the change; dot sprites depend
            // on the theme, as DotButtonGui.Set shows.
            SettingsWindowPanelGui.RefreshTheme();
            SettingsWindowPanelGui.RefreshSelectedDot();
        }

        public void OnSettingsDifficultyButtonClick()
        {
            Listener.OnSettingsDifficultyButtonClick();
        }

        public void OnSettingsInstructionButtonClick()
        {
            Listener.OnSettingsInstructionButtonClick();
        }

        public void OnSettingsSkipButtonClick()
        {
            Listener.OnSettingsSkipButtonClick();
        }

        public void OnSettingsMainMenuButtonClick()
        {
            Listener.OnSettingsMainMenuButtonClick();
        }

        public void OnSettingsBackButtonClick()
        {
            Listener.OnSettingsBackButtonClick();
        }

        public void OnLanguageButtonClick()
        {
            var languageList = ApplicationConfig.UsedLanguageList;
            // Cycles through the languages in use. With three languages and the current one at
            // index 2, the next index is (2+1)%3 = 0. A current id that is not in the list gives
            // IndexOf -1, so the first language is chosen. An empty list throws
            // DivideByZeroException.
            var next = (languageList.IndexOf(SettingsManager.LanguageId.Value) + 1) % languageList.Count;
            // The state machine performs the switch; this method does not write LanguageId itself.
            StateMachine.SwitchLanguage(languageList[next]);
        }

        public void OnCrystallButtonClick()
        {
            // Same wrap: with 4 crystals, index 3 becomes 0. The setting is written before the
            // view is refreshed and the listener notified, so both see the new index.
            SettingsManager.CurrentCrystalIndex = new Index1<CrystalSet>((SettingsManager.CurrentCrystalIndex.Value + 1) % SetInfoHelper.CrystalSet.Count);
            SettingsWindowPanelGui.RefreshSelectedCrystal();
            Listener.OnSelectCrystal(SettingsManager.CurrentCrystalIndex);
        }

        public void OnDotButtonClick()
        {
            // Dots cycle the same way, wrapping past SetInfoHelper.DotSet.Count back to 0.
            SettingsManager.CurrentDotIndex = new Index1<DotSet>((SettingsManager.CurrentDotIndex.Value + 1) % SetInfoHelper.DotSet.Count);
            SettingsWindowPanelGui.RefreshSelectedDot();
            Listener.OnSelectDot(SettingsManager.CurrentDotIndex);
        }

        #endregion

        public interface IListener
        {
            void OnSettingsOkButtonClick();
            void OnSettingsSetSoundVolume(float volume);
            void OnSettingsSetMusicVolume(float volume);
            void OnChangeFullscreen(bool fullscreen);
            void OnChangeCustomCursor(bool customCursor);
            void OnChangeDarkTheme(bool darkTheme);
            void OnSettingsDifficultyButtonClick();
            void OnSettingsInstructionButtonClick();
            void OnSettingsSkipButtonClick();
            void OnSettingsMainMenuButtonClick();
            void OnSettingsBackButtonClick();
            void OnChangeExpertMode(bool expertMode);
            void OnSelectCrystal(Index1<CrystalSet> crystalIndex);
            void OnSelectDot(Index1<DotSet> dotIndex);
        }
    }
}
