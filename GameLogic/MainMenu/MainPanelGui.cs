/*
 * Wraps the MainPanelGui scene object, which holds five tooltip buttons (profile, store, play,
 * help, settings) and an attention icon placed on the store button. Find locates the object and
 * builds the wrapper, and SetListener wires each button to the matching IListener method with the
 * Click1 sound. Show plays the panel's base show step followed by each button's animation, and
 * OnUpdate forwards the frame time to the buttons.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class MainPanelGui : AnimGameObjectGui
	{
		private readonly IListener Listener;

		private readonly TooltipAnimButtonGui ProfileButton;
		private readonly TooltipAnimButtonGui StoreButton;
		private readonly TooltipAnimButtonGui PlayButton;
		private readonly TooltipAnimButtonGui HelpButton;
		private readonly TooltipAnimButtonGui SettingsButton;

		private readonly ImageGui AttentionIcon;

		/// <summary>
		/// Private, so instances come only from Find. The child names passed to GetChild must match
		/// the scene hierarchy.
		/// </summary>
		private MainPanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
			: base(gameObject)
		{
			ProfileButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipProfileButton, stateMachine, GetChild("ProfileButton"));
			StoreButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipStoreButton, stateMachine, GetChild("StoreButton"));
			PlayButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipPlayButton, stateMachine, GetChild("PlayButton"));
			HelpButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipHelpButton, stateMachine, GetChild("HelpButton"));
			SettingsButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipSettingsButton, stateMachine, GetChild("SettingsButton"));

			// The icon is looked up under StoreButton rather than the panel, so it sits on the
			// store button. MainMenuController.RefreshAttention toggles it through
			// SetAttentionVisible.
			AttentionIcon = new ImageGui(StoreButton.GetChild("AttentionIcon"));
		}

		public static MainPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
		{
			var gameObject = RenderHelper.Find("MainPanelGui");
			return new MainPanelGui(stateMachine, gameObject);
		}

		public void SetListener(IListener listener)
		{
			// Each button calls its matching method on the listener argument and plays
			// SoundType.Click1.
			ProfileButton.SetClickAction(() => listener.OnProfileButtonClick(), SoundType.Click1);
			StoreButton.SetClickAction(() => listener.OnStoreButtonClick(), SoundType.Click1);
			PlayButton.SetClickAction(() => listener.OnPlayButtonClick(), SoundType.Click1);
			HelpButton.SetClickAction(() => listener.OnHelpButtonClick(), SoundType.Click1);
			SettingsButton.SetClickAction(() => listener.OnSettingsButtonClick(), SoundType.Click1);
		}

		public void OnUpdate(float elapse)
		{
			ProfileButton.OnUpdate(elapse);
			StoreButton.OnUpdate(elapse);
			PlayButton.OnUpdate(elapse);
			HelpButton.OnUpdate(elapse);
			SettingsButton.OnUpdate(elapse);
		}

		public override void Show()
		{
			base.Show();

			ProfileButton.ShowAnimation();
			StoreButton.ShowAnimation();
			PlayButton.ShowAnimation();
			HelpButton.ShowAnimation();
			SettingsButton.ShowAnimation();
		}

		public void SetAttentionVisible(bool visible)
		{
			AttentionIcon.SetActive(visible);
		}

		#region IListener

		/// <summary>
		/// Implemented by MainMenuController, with one method per button.
		/// </summary>
		public interface IListener
		{
			void OnProfileButtonClick();
			void OnStoreButtonClick();
			void OnPlayButtonClick();
			void OnHelpButtonClick();
			void OnSettingsButtonClick();
		}

		#endregion
	}
}
