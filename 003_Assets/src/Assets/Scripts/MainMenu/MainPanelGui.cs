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

		private MainPanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
			: base(gameObject)
		{
			ProfileButton = new TooltipAnimButtonGui(LocalizedTextType.button_tooltip_main_menu_profile, stateMachine, GetChild("ProfileButton"));
			StoreButton = new TooltipAnimButtonGui(LocalizedTextType.button_tooltip_main_menu_store, stateMachine, GetChild("StoreButton"));
			PlayButton = new TooltipAnimButtonGui(LocalizedTextType.button_tooltip_main_menu_play, stateMachine, GetChild("PlayButton"));
			HelpButton = new TooltipAnimButtonGui(LocalizedTextType.button_tooltip_main_menu_help, stateMachine, GetChild("HelpButton"));
			SettingsButton = new TooltipAnimButtonGui(LocalizedTextType.button_tooltip_main_menu_settings, stateMachine, GetChild("SettingsButton"));

			AttentionIcon = new ImageGui(StoreButton.GetChild("AttentionIcon"));
		}

		public static MainPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
		{
			var gameObject = RenderHelper.Find("MainPanelGui");
			return new MainPanelGui(stateMachine, gameObject);
		}

		public void SetListener(IListener listener)
		{
			ProfileButton.SetClickAction(() => listener.OnProfileButtonClick(), SoundType.Button);
			StoreButton.SetClickAction(() => listener.OnStoreButtonClick(), SoundType.Button);
			PlayButton.SetClickAction(() => listener.OnPlayButtonClick(), SoundType.Button);
			HelpButton.SetClickAction(() => listener.OnHelpButtonClick(), SoundType.Button);
			SettingsButton.SetClickAction(() => listener.OnSettingsButtonClick(), SoundType.Button);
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
