/*
 * Drives the main menu. It receives clicks from the main, top-right, help, settings, profile,
 * difficulty, theme, layout and more-games panels and decides which panels to show or hide next.
 * Most handlers hide the main menu set (logo, layout, greeting, main and top-right panels), raise
 * the ZtmlPanelGui overlay and open one sub-panel, and the matching OK handler reverses those
 * steps. Two flags record whether help or difficulty was opened from settings, so closing them
 * returns there instead of to the main menu. Profile changes go through ProfileManager and then
 * RefreshProfile, which repaints the profile list, the greeting and the store attention badge.
 * Leaving the menu goes through IStateMachine calls for the store, the level menu, a language
 * switch or quitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameLogic
{
	/// <summary>
	/// Implements the listener interface of each panel it serves, and MainMenuState registers one
	/// instance with each of those panels.
	/// </summary>
	public class MainMenuController :
			MainPanelGui.IListener,
			MainTopRightPanelGui.IListener,
			HelpPanelGui.IListener,
			SettingsPanelGui.IListener,
			ProfilePanelGui.IListener,
			DifficultyPanelGui.IListener,
			UiMenuLayoutGui.IListener,
			UiMoreGamesGui.IListener,
			ThemePanelGui.IListener
	{
		/// <summary>
		/// Static, so it is shared across controller instances. It stays true until the logo has
		/// played its full Show animation once, and while it is true OnEnter also syncs
		/// achievements and stores platform stats.
		/// </summary>
		private static bool _firstTimeShow = true;
		private readonly SceneHierarchy SceneHierarchy;
		private readonly GreetingPanel GreetingPanel;
		private readonly MainPanelGui MainPanelGui;
		private readonly MainTopRightPanelGui MainTopRightPanelGui;
		private readonly ZtmlPanelGui ZtmlPanelGui;
		private readonly HelpPanelGui HelpPanelGui;
		private readonly SettingsPanelGui SettingsPanelGui;
		private readonly DifficultyPanelGui DifficultyPanelGui;
		private readonly ThemePanelGui ThemePanelGui;
		private readonly ProfilePanelGui ProfilePanelGui;
		private readonly StateMachineData StateMachineData;
		private readonly IStateMachine StateMachine;
		private readonly LogoPersPanelGui LogoPersPanelGui;
		private readonly UiMenuLayoutGui UiMenuLayoutGui;
		private readonly UiMoreGamesGui UiMoreGamesGui;

		/// <summary>
		/// Set when the difficulty panel is opened from settings, so OnDifficultyWindowClose
		/// returns to settings instead of going on to the theme panel.
		/// </summary>
		private bool OpenDifficultyFromSettings = false;
		/// <summary>
		/// Set when help is opened from settings, so OnHelpOkButtonClick returns to settings
		/// instead of restoring the main menu.
		/// </summary>
		private bool OpenHelpFromSettings = false;

		/// <summary>
		/// Records which overlay is open, and each handler assigns it as it switches panels.
		/// </summary>
		private StateType State = StateType.Main;

		/// <summary>
		/// Captured in OnEnter. It is true when the top-right panel was asked to show, and handlers
		/// that close back to the main menu re-show that panel only in this case.
		/// </summary>
		private bool NeedClosePanel = false;

		public MainMenuController(MainPanelGui mainPanelGui, GreetingPanel greetingPanel, MainTopRightPanelGui mainTopRightPanelGui,
				ZtmlPanelGui ztmlPanelGui,
				HelpPanelGui helpPanelGui, SettingsPanelGui settingsPanelGui, DifficultyPanelGui difficultyPanelGui, ThemePanelGui themePanelGui,
				ProfilePanelGui profilePanelGui, UiMenuLayoutGui uiMenuLayoutGui, UiMoreGamesGui uiMoreGamesGui, LogoPersPanelGui logoPersPanelGui,
				StateMachineData stateMachineData, IStateMachine stateMachine)
		{
			this.GreetingPanel = greetingPanel;
			this.ZtmlPanelGui = ztmlPanelGui;
			this.MainPanelGui = mainPanelGui;
			this.MainTopRightPanelGui = mainTopRightPanelGui;
			this.HelpPanelGui = helpPanelGui;
			this.SettingsPanelGui = settingsPanelGui;
			this.DifficultyPanelGui = difficultyPanelGui;
			this.ThemePanelGui = themePanelGui;
			this.ProfilePanelGui = profilePanelGui;
			this.UiMenuLayoutGui = uiMenuLayoutGui;
			this.UiMoreGamesGui = uiMoreGamesGui;
			this.StateMachineData = stateMachineData;
			this.StateMachine = stateMachine;
			this.LogoPersPanelGui = logoPersPanelGui;

			// The settings, theme and more-games panels are refreshed before RefreshProfile. This
			// way the profile panel already holds the slot data before the first OnEnter.
			this.SettingsPanelGui.RefreshAll();
			this.ThemePanelGui.RefreshAll();

			this.SceneHierarchy = new SceneHierarchy();
			
			this.UiMoreGamesGui.Init();

			RefreshProfile();
		}

		public void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation,
				AnimationTriggerType rightArrowButtonAnimation)
		{
			// Only Show and ShowInstantly count. For example, Hide gives false, and later returns
			// to the main menu then leave the top-right panel hidden.
			this.NeedClosePanel = (closeButtonAnimation == AnimationTriggerType.Show) || (closeButtonAnimation == AnimationTriggerType.ShowInstantly);

			// This is read before ShowLogo clears the flag. If no profile exists ShowLogo is not
			// reached, so the flag stays true and the sync runs again on the next entry.
			if (_firstTimeShow) {
				StateMachineData.SyncAchievement();
				StateMachineData.PlatformController.StoreStats();
			}

			// With no current profile the menu is skipped and profile creation is forced.
			// OnProfileCreateButtonClick calls OnEnter again once a profile exists.
			if (StateMachineData.ProfileManager.CurrentProfileRecord.IsUndef()) {
				this.UiMenuLayoutGui.SetVisible(false, true);
				this.ProfilePanelGui.CreateNewProfile();
				this.State = StateType.Profile;
			}
			else {
				RefreshSettingsButtonState();
				this.MainTopRightPanelGui.Play(closeButtonAnimation);
				this.MainPanelGui.Show();
				this.GreetingPanel.SetVisible(true);
				this.UiMenuLayoutGui.SetVisible(true, true);
				ShowLogo();
			}
		}

		public void RefreshLocalization()
		{
			GreetingPanel.RefreshLocalization();
			HelpPanelGui.RefreshLocalization();
			SettingsPanelGui.RefreshLocalization();
			DifficultyPanelGui.RefreshLocalization();
			ThemePanelGui.RefreshLocalization();
			ProfilePanelGui.RefreshLocalization();
			UiMenuLayoutGui.RefreshLocalization();
			UiMoreGamesGui.RefreshLocalization();
			CheckSymbol();
		}

		private void RefreshSettingsButtonState()
		{
			SettingsPanelGui.RefreshButtonState();
			ThemePanelGui.RefreshButtonState();
		}

		/// <summary>
		/// The first display plays the full Show animation and clears the shared flag, and every
		/// later display uses ShowInstantly.
		/// </summary>
		private void ShowLogo()
		{
			if (_firstTimeShow) {
				LogoPersPanelGui.SetVisible(true);
				LogoPersPanelGui.SetTrigger(AnimationTriggerType.Show);
				_firstTimeShow = false;
			}
			else {
				LogoPersPanelGui.SetVisible(true);
				LogoPersPanelGui.SetTrigger(AnimationTriggerType.ShowInstantly);
			}
		}

		/// <summary>
		/// Forwards the frame time to every panel on each call, whether or not the panel is
		/// visible.
		/// </summary>
		public void OnUpdate(float elapse)
		{
			LogoPersPanelGui.OnUpdate(elapse);
			GreetingPanel.OnUpdate(elapse);
			MainPanelGui.OnUpdate(elapse);
			MainTopRightPanelGui.OnUpdate(elapse);
			ZtmlPanelGui.OnUpdate(elapse);
			HelpPanelGui.OnUpdate(elapse);
			SettingsPanelGui.OnUpdate(elapse);
			DifficultyPanelGui.OnUpdate(elapse);
			ThemePanelGui.OnUpdate(elapse);
			ProfilePanelGui.OnUpdate(elapse);
			UiMenuLayoutGui.OnUpdate(elapse);
			UiMoreGamesGui.OnUpdate(elapse);
		}

		/// <summary>
		/// The store badge shows only for a defined profile that has a bonus to upgrade or an item
		/// it can buy. With no profile it is hidden.
		/// </summary>
		public void RefreshAttention()
		{
			var attentionVisible =
				StateMachineData.ProfileManager.CurrentProfileRecord.IsDef() &&
				(StateMachineData.ProfileManager.ExistBonusToUpgrade() ||
				StateMachineData.ProfileManager.ExistItemCanBuy());
			MainPanelGui.SetAttentionVisible(attentionVisible);
		}

		private void RefreshGreeting()
		{
			if (StateMachineData.ProfileManager.CurrentProfileRecord.IsDef()) {
				GreetingPanel.SetGreetingText(StateMachineData.ProfileManager.CurrentProfile.PlayerName);
			}
			else {
				GreetingPanel.HideGreetingText();
			}
		}

		/// <summary>
		/// Repaints the profile panel from ProfileManager, then the settings buttons, greeting and
		/// badge that depend on the current profile. It runs after each profile is created, removed
		/// or selected.
		/// </summary>
		private void RefreshProfile()
		{
			foreach (var index in SetInfoHelper.ProfileSet)
			{
				// Each slot in ProfileSet receives its player name, or null for an empty slot,
				// together with whether it is the selected slot.
				var currentRecord = (index == StateMachineData.SettingsManager.CurrentProfileIndex);
				var profileRecord = StateMachineData.ProfileManager.ProfileRecord[index];
				if (profileRecord.IsDef()) {
					ProfilePanelGui.MainProfilePanelGui.SetProfile(index, profileRecord.Profile.PlayerName, currentRecord);
				}
				else {
					ProfilePanelGui.MainProfilePanelGui.SetProfile(index, null, currentRecord);
				}
			}

			// Create follows ProfileManager.EnableCreate, and OK is enabled only when the selected
			// slot holds a profile.
			ProfilePanelGui.MainProfilePanelGui.SetEnableCreateButton(StateMachineData.ProfileManager.EnableCreate());
			ProfilePanelGui.MainProfilePanelGui.SetEnableOk(StateMachineData.ProfileManager.CurrentProfileRecord.IsDef());

			RefreshSettingsButtonState();

			RefreshGreeting();

			RefreshAttention();
		}

		/// <summary>
		/// Returns the first default name that no defined profile uses. For example, if the base
		/// name and the first suffixed candidate are both taken, it returns the second suffixed
		/// candidate.
		/// </summary>
		public string GetNewPlayerName()
		{
			foreach (var name in DefaultPlayerName())
			{
				bool find = SetInfoHelper.ProfileSet.Where(index => StateMachineData.ProfileManager.ProfileRecord[index].IsDef()).
						Any(index => StateMachineData.ProfileManager.ProfileRecord[index].Profile.PlayerName == name);
				if (!find) {
					return name;
				}
			}
			throw new Utils.ImpossibleHappenException();
		}

		/// <summary>
		/// Lazily yields the localized base name first. It then yields that name followed by
		/// Utils.Helper.Digit2 of each value TraverseInteger(1) produces, and GetNewPlayerName
		/// stops at the first free candidate.
		/// </summary>
		private IEnumerable<string> DefaultPlayerName()
		{
			yield return StateMachineData.GetLocalizedText(LocalizedTextType.ProfileDefaultPlayerName);
			foreach (var i in Utils.Helper.TraverseInteger(1)) {
				yield return StateMachineData.GetLocalizedText(LocalizedTextType.ProfileDefaultPlayerName) + Utils.Helper.Digit2(i);
			}
			throw new Utils.ImpossibleHappenException();
		}

		#region MainPanelGui.IListener implementation

		/// <summary>
		/// Hides the main menu set, raises the overlay and opens the profile panel.
		/// OnProfileOkButtonClick undoes these steps.
		/// </summary>
		public void OnProfileButtonClick()
		{
			LogoPersPanelGui.SetVisible(false);
			UiMenuLayoutGui.SetVisible(false, false);
			GreetingPanel.SetVisible(false);
			MainPanelGui.Hide();
			MainTopRightPanelGui.Hide();
			ZtmlPanelGui.SetVisible(true, false);
			ProfilePanelGui.SetVisible(true);
			this.State = StateType.Profile;
		}

		public void OnStoreButtonClick()
		{
			StateMachine.SetStoreState();
		}

		/// <summary>
		/// A profile with no gameplay mode picks one first. The difficulty panel opens preset to
		/// Normal, closing it leads to the theme panel, and the theme panel's OK enters the level
		/// menu. A profile that already has a mode goes straight to the level menu.
		/// </summary>
		public void OnPlayButtonClick()
		{
			if (StateMachineData.ProfileManager.CurrentProfile.GameplayMode == GameplayMode.Undef ) {
				ZtmlPanelGui.SetVisible(true, false);
				DifficultyPanelGui.Show(GameplayMode.Normal);
				// Cleared so that closing the difficulty panel continues to the theme panel rather
				// than settings.
				OpenDifficultyFromSettings = false;
				MainPanelGui.Hide();
				GreetingPanel.SetVisible(false);
				MainTopRightPanelGui.Hide();
				UiMenuLayoutGui.SetVisible(false, false);
			}
			else {
				GameplayHelper.SetLevelMenuState(StateMachine, StateMachineData.ProfileManager);
			}
		}

		public void OnHelpButtonClick()
		{
			LogoPersPanelGui.SetVisible(false);
			UiMenuLayoutGui.SetVisible(false, false);
			GreetingPanel.SetVisible(false);
			ZtmlPanelGui.SetVisible(true, false);
			OpenHelpFromSettings = false;
			HelpPanelGui.Show();
			MainPanelGui.Hide();
			MainTopRightPanelGui.Hide();
			this.State = StateType.Help;
		}

		public void OnSettingsButtonClick()
		{
			LogoPersPanelGui.SetVisible(false);
			GreetingPanel.SetVisible(false);
			ZtmlPanelGui.SetVisible(true, false);
			SettingsPanelGui.SetVisible(true);
			UiMenuLayoutGui.SetVisible(false, false);
			MainPanelGui.Hide();
			MainTopRightPanelGui.Hide();
			this.State = StateType.Settings;
		}
		#endregion

		#region MainTopRightPanelGui.IListener

		public void OnCloseButtonClick()
		{
			// Quitting goes through a localized confirmation dialog, and Application.Quit is
			// passed as its callback.
			StateMachine.ShowDialoguePanel(StateMachineData.GetLocalizedText(LocalizedTextType.DialoguePanelQuitApplication), Application.Quit);
		}

		#endregion

		#region HelpPanelGui.IListener

		public void OnHelpOkButtonClick()
		{
			// Help opened from settings returns to settings and keeps the overlay up. Otherwise
			// the main menu set is restored and the overlay is lowered.
			if (OpenHelpFromSettings) {
				this.HelpPanelGui.Hide();
				this.SettingsPanelGui.SetVisible(true);
				UiMenuLayoutGui.SetVisible(false, false);
				this.State = StateType.Settings;
			}
			else {
				LogoPersPanelGui.SetVisible(true);
				UiMenuLayoutGui.SetVisible(true, false);
				GreetingPanel.SetVisible(true);
				ZtmlPanelGui.SetVisible(false, false);
				this.MainPanelGui.Show();
				// The top-right panel comes back only if OnEnter was asked to show it.
				if (this.NeedClosePanel) this.MainTopRightPanelGui.Show();
				this.HelpPanelGui.Hide();
				this.State = StateType.Main;
			}
		}

		#endregion

		#region SettingsPanelGui.IListener

		public void OnSettingsOkButtonClick()
		{
			LogoPersPanelGui.SetVisible(true);
			GreetingPanel.SetVisible(true);
			ZtmlPanelGui.SetVisible(false, false);
			SettingsPanelGui.SetVisible(false);
			UiMenuLayoutGui.SetVisible(true, false);
			this.MainPanelGui.Show();
			if (this.NeedClosePanel) this.MainTopRightPanelGui.Show();
			this.State = StateType.Main;
		}

		public void OnSettingsSetSoundVolume(float volume)
		{
			this.StateMachineData.SettingsManager.SoundVolume.Value = volume;
		}

		public void OnSettingsSetMusicVolume(float volume)
		{
			this.StateMachineData.SettingsManager.MusicVolume.Value = volume;
		}

		public void OnChangeFullscreen(bool fullscreen)
		{
			RenderHelper.RefreshResolution(fullscreen);
		}
		
		public void OnChangeExpertMode(bool expertMode)
		{
			// The expert toggle maps true to Hard and false to Normal, and the mode is stored on
			// the current profile.
			this.StateMachineData.ProfileManager.SetGameplayMode(expertMode ? GameplayMode.Hard : GameplayMode.Normal);
		}

		public void OnChangeCustomCursor(bool customCursor)
		{
			this.StateMachineData.CursorManager.UseCustomCursor = customCursor;
		}

		public void OnChangeDarkTheme(bool darkTheme)
		{
			// OnThemeChangeDarkTheme writes this same LateSettingsManager value from the theme
			// panel.
			StateMachineData.Data.LateSettingsManager.DarkTheme.Value = darkTheme;
		}
		
#pragma warning disable CS0067

		/// <summary>
		/// Settings hides itself and the difficulty panel opens with the profile's current mode.
		/// The flag makes closing the difficulty panel return to settings.
		/// </summary>
		public void OnSettingsDifficultyButtonClick()
		{
			this.SettingsPanelGui.SetVisible(false);
			DifficultyPanelGui.Show(this.StateMachineData.ProfileManager.CurrentProfile.GameplayMode);
			OpenDifficultyFromSettings = true;
		}

		public void OnSettingsInstructionButtonClick()
		{
			// The profile panel is hidden as well. The flag makes help's OK button return to
			// settings.
			this.SettingsPanelGui.SetVisible(false);
			this.ProfilePanelGui.SetVisible(false);
			HelpPanelGui.Show();
			OpenHelpFromSettings = true;
			this.State = StateType.Help;
		}

		/// <summary>
		/// This handler and the next two throw a Utils exception instead of acting when they are
		/// called.
		/// </summary>
		public void OnSettingsSkipButtonClick()
		{
			throw new Utils.ImpossibleHappenException();
		}

		public void OnSettingsMainMenuButtonClick()
		{
			throw new Utils.ImpossibleCaseException();
		}

		public void OnSettingsBackButtonClick()
		{
			throw new Utils.ImpossibleHappenException();
		}

#pragma warning restore CS0067

		#endregion

		#region ProfilePanelGui.IListener

		/// <summary>
		/// Returns from the profile panel to the main menu set, re-showing the top-right panel only
		/// when NeedClosePanel is set.
		/// </summary>
		public void OnProfileOkButtonClick()
		{
			LogoPersPanelGui.SetVisible(true);
			UiMenuLayoutGui.SetVisible(true, false);
			GreetingPanel.SetVisible(true);
			this.MainPanelGui.Show();
			if (this.NeedClosePanel) this.MainTopRightPanelGui.Show();
			this.ProfilePanelGui.SetVisible(false);
			this.ZtmlPanelGui.SetVisible(false, false);
			this.State = StateType.Main;
		}

		public void OnProfileRemoveButtonClick()
		{
			// Removal needs confirmation, and OnProfileRemoveConfirm runs only as the dialog's
			// callback.
			StateMachine.ShowDialoguePanel(StateMachineData.GetLocalizedText(LocalizedTextType.DialoguePanelRemoveProfile), OnProfileRemoveConfirm);
		}

		private void OnProfileRemoveConfirm()
		{
			// Removes the profile in the selected slot, then repaints so the slot shows as empty
			// and the OK button and greeting follow.
			this.StateMachineData.ProfileManager.Remove(StateMachineData.SettingsManager.CurrentProfileIndex);
			RefreshProfile();
		}

		public ProfilePanelGui.CreateProfileResult CheckPlayerName(string playerName)
		{
			return StateMachineData.ProfileManager.CheckPlayerName(playerName);
		}

		/// <summary>
		/// This is an explicit interface implementation, so it is reachable only through
		/// ProfilePanelGui.IListener. After creating the profile it re-runs OnEnter, which now
		/// finds a defined profile and builds the main menu, passing Show or ShowInstantly for the
		/// top-right panel depending on NeedClosePanel.
		/// </summary>
		void ProfilePanelGui.IListener.OnProfileCreateButtonClick(string playerName)
		{
			this.ZtmlPanelGui.SetVisible(false, false);
			StateMachineData.ProfileManager.Create(playerName);
			RefreshProfile();
			OnEnter(NeedClosePanel ? AnimationTriggerType.Show : AnimationTriggerType.ShowInstantly, AnimationTriggerType.Hide, AnimationTriggerType.Hide);
		}

		public void OnProfileProfileButtonClick(Index1<ProfileSet> index)
		{
			// Selecting a slot changes the current profile index in settings. RefreshProfile then
			// updates the highlight, the OK state, the greeting and the badge.
			StateMachineData.SettingsManager.CurrentProfileIndex = index;
			RefreshProfile();
		}

		#endregion

		#region DifficultyPanelGui.IListener

		/// <summary>
		/// Stores the chosen mode on the profile first. If the panel was opened from settings it
		/// returns there, and on the Play path it continues to the theme panel.
		/// </summary>
		public void OnDifficultyWindowClose(GameplayMode gameplayMode)
		{
			this.DifficultyPanelGui.SetVisible(false);
			StateMachineData.ProfileManager.SetGameplayMode(gameplayMode);
			if (OpenDifficultyFromSettings) {
				this.SettingsPanelGui.SetVisible(true);
			} else 	{
				this.ThemePanelGui.Show();
			}
		}

		#endregion

		#region UiMenuLayoutGui.IListener

		public void OnSelectLanguage(string languageId)
		{
			// Handled by the state machine rather than inside this controller.
			StateMachine.SwitchLanguage(languageId);
		}

		public void OnMoreGamesClick()
		{
			UiMoreGamesGui.SetVisible(true, false);
		}

#pragma warning disable CS0067

		public void OnMoreGamesButtonClick(string url)
		{
			Application.OpenURL(url);
		}

#pragma warning restore CS0067

		public void OnMoreGamesHideClick()
		{
			UiMoreGamesGui.SetVisible(false, false);
		}
		
#pragma warning disable CS0067

		public void CheckSymbol()
		{
		}

#pragma warning restore CS0067

		#endregion
		

		#region ThemePanelGui.Listener

		public void OnThemeOkClick()
		{
			// The last step of the first-play path that OnPlayButtonClick begins.
			GameplayHelper.SetLevelMenuState(StateMachine, StateMachineData.ProfileManager);
		}

		public void OnThemeChangeDarkTheme(bool value)
		{
			StateMachineData.Data.LateSettingsManager.DarkTheme.Value = value;
		}
		
#pragma warning disable CS0067
		void SettingsPanelGui.IListener.OnSelectCrystal(Index1<CrystalSet> crystalIndex)
		{
		}

		void SettingsPanelGui.IListener.OnSelectDot(Index1<DotSet> dotIndex)
		{
		}
#pragma warning restore CS0067

		#endregion

		/// <summary>
		/// The overlay kinds assigned to State.
		/// </summary>
		private enum StateType
		{
			Main,
			Profile,
			Help,
			Settings
		}
	}
}
