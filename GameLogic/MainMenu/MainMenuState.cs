/*
 * Implements the main menu game state. It locates each menu panel in the scene, builds one
 * MainMenuController over them and registers that controller as listener on nine panels. The
 * enter, update and localization calls from the state machine are forwarded to the controller,
 * while exit only hides the top-right panel on request. It also draws IMGUI debug buttons: editor
 * access and a purchase reset for one specific profile name, and cheat buttons that complete
 * levels or reset profiles.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.SceneManagement;
#pragma warning disable CS0649
#pragma warning disable CS0414
#pragma warning disable CS0618

namespace GameLogic
{
	public class MainMenuState : State
	{
		private readonly GreetingPanel GreetingPanel;
		private readonly MainPanelGui MainPanelGui;
		private readonly MainTopRightPanelGui MainTopRightPanelGui;
		private readonly ZtmlPanelGui ZtmlPanelGui;
		private readonly BlackZtmlPanelGui BlackZtmlPanelGui;
		private readonly HelpPanelGui HelpPanelGui;
		private readonly SettingsPanelGui SettingsPanelGui;
		private readonly DifficultyPanelGui DifficultyPanelGui;
		private readonly ThemePanelGui ThemePanelGui;
		private readonly ProfilePanelGui ProfilePanelGui;
		private readonly UiMenuLayoutGui UiMenuLayoutGui;
		private readonly UiMoreGamesGui UiMoreGamesGui;
		private readonly MainMenuController MainMenuController;
		private readonly LogoPersPanelGui LogoPersPanelGui;

		/// <summary>
		/// All panels are found before the controller is built, because its constructor already
		/// refreshes the settings, theme, more-games and profile panels. Listeners are attached
		/// only after the controller exists.
		/// </summary>
		public MainMenuState(StateMachineData stateMachineData, IStateMachine stateMachine)
			: base(stateMachineData, stateMachine)
		{
			// GreetingPanel receives this state itself, while the other panels receive the state
			// machine, shared data or both.
			this.GreetingPanel = GreetingPanel.Find(this);
			this.MainPanelGui = MainPanelGui.Find(stateMachine);
			this.MainTopRightPanelGui = MainTopRightPanelGui.Find(stateMachine);
			this.ZtmlPanelGui = ZtmlPanelGui.Find();
			this.HelpPanelGui = HelpPanelGui.Find(stateMachine, stateMachineData);
			this.SettingsPanelGui = SettingsPanelGui.Find(SettingsWindowPanelGui.StateType.MainMenu, stateMachine, stateMachineData.ApplicationConfig,
					stateMachineData.SettingsManager, this.StateMachineData.Data.LateSettingsManager, stateMachineData.CursorManager, 
					stateMachineData.AssetBundleManager,
					stateMachineData.ResourceReferenceManager, stateMachineData);
			this.DifficultyPanelGui = DifficultyPanelGui.Find(stateMachineData, stateMachine);
			this.ThemePanelGui = ThemePanelGui.Find(stateMachineData.ResourceReferenceManager, stateMachine, stateMachineData.SettingsManager, 
					stateMachineData.Data.LateSettingsManager, stateMachineData);
			this.ProfilePanelGui = ProfilePanelGui.Find(stateMachine, stateMachineData);
			this.LogoPersPanelGui = LogoPersPanelGui.Find(stateMachineData.StreamingAssetsLoader, stateMachineData.AssetBundleManager);
			// BlackZtmlPanelGui is not passed to the controller, and the state exposes it through
			// GetBlackZtmlPanelGui.
			this.BlackZtmlPanelGui = BlackZtmlPanelGui.Find();
			this.UiMenuLayoutGui = UiMenuLayoutGui.Find(stateMachineData);
			this.UiMoreGamesGui = UiMoreGamesGui.Find(stateMachineData);

			this.MainMenuController = new MainMenuController(MainPanelGui, GreetingPanel, MainTopRightPanelGui, ZtmlPanelGui, HelpPanelGui, SettingsPanelGui,
					DifficultyPanelGui, ThemePanelGui, ProfilePanelGui, UiMenuLayoutGui, UiMoreGamesGui, LogoPersPanelGui,
					stateMachineData, stateMachine);
			MainPanelGui.SetListener(MainMenuController);
			MainTopRightPanelGui.SetListener(MainMenuController);
			HelpPanelGui.SetListener(MainMenuController);
			SettingsPanelGui.SetListener(MainMenuController);
			ProfilePanelGui.SetListener(MainMenuController);
			DifficultyPanelGui.SetListener(MainMenuController);
			ThemePanelGui.SetListener(MainMenuController);
			UiMenuLayoutGui.SetListener(MainMenuController);
			UiMoreGamesGui.SetListener(MainMenuController);
		}

		public override void RefreshLocalization()
		{
			MainMenuController.RefreshLocalization();
		}

		public override void OnUpdate(float elapse)
		{
			MainMenuController.OnUpdate(elapse);
		}

		public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation,
			AnimationTriggerType rightArrowButtonAnimation)
		{
			MainMenuController.OnEnter(closeButtonAnimation, leftArrowButtonAnimation, rightArrowButtonAnimation);
		}

		public override void OnGui()
		{
			// Developer buttons appear only when a profile exists and its player name equals the
			// literal here. The second button clears PurchaseUnlockAllLevels.
			if (this.StateMachineData.ProfileManager.CurrentProfile != null && this.StateMachineData.ProfileManager.CurrentProfile.PlayerName == "devtester") {
				if (GUILayout.Button("Editor", GUILayout.Width(180), GUILayout.Height(50))) {
					StateMachine.SetEditorState();
				}
				if (GUILayout.Button("Reset purchase", GUILayout.Width(180), GUILayout.Height(50))) {
					this.StateMachineData.SettingsManager.PurchaseUnlockAllLevels.Value = false;
				}
			}
		}

		public override bool OnCheatGui()
		{
			// Becomes true if any cheat button was clicked this frame. The editor and the two
			// reset buttons need SuperCheatEnabled, while completing all levels does not.
			bool res = false;
			if (GUILayout.Button("Complete all levels", GUILayout.Width(180), GUILayout.Height(50))) {
				StateMachineData.ProfileManager.CheatCompleteAll();
				res = true;
			}

			if (StateMachineData.CheatManager.SuperCheatEnabled) {
				if (GUILayout.Button("Editor", GUILayout.Width(180), GUILayout.Height(50))) {
					StateMachine.SetEditorState();
					res = true;
				}

				if (GUILayout.Button("Reset current profile", GUILayout.Width(180), GUILayout.Height(50))) {
					this.StateMachineData.ProfileManager.Reset();
					res = true;
				}

				if (GUILayout.Button("Reset all profiles", GUILayout.Width(180), GUILayout.Height(50))) {
					this.StateMachineData.SettingsManager.ResetAllProfile();
					res = true;
				}
			}
			return res;
		}

		public override BlackZtmlPanelGui GetBlackZtmlPanelGui()
		{
			return this.BlackZtmlPanelGui;
		}

		public override void OnExit(bool hideCloseButton, bool hideLeftArrowButton, bool hideRightArrowButton)
		{
			// Only the close button reacts here, and the arrow flags are not used.
			if (hideCloseButton) {
				MainTopRightPanelGui.Hide();
			}
		}
	}
}
