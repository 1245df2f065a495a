/*
 * Holds the close button of the top-right main-menu panel, whose tooltip shows the
 * close-application text through the state machine. SetListener routes clicks to
 * OnCloseButtonClick with the Click1 sound, and OnUpdate must run each frame so the button can
 * update.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
	public class MainTopRightPanelGui : AnimGameObjectGui
	{
		private readonly TooltipAnimButtonGui CloseButton;

		private MainTopRightPanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
			: base(gameObject)
		{
			CloseButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipCloseApplication, stateMachine, GetChild("CloseButton"));
		}

		/// <summary>
		/// Takes the full IStateMachine but hands it on only as the tooltip interface it extends.
		/// </summary>
		public static MainTopRightPanelGui Find(IStateMachine stateMachine)
		{
			var gameObject = RenderHelper.Find("MainTopRightPanelGui");
			return new MainTopRightPanelGui(stateMachine, gameObject);
		}

		public void SetListener(IListener listener)
		{
			CloseButton.SetClickAction(() => listener.OnCloseButtonClick(), SoundType.Click1);
		}

		public void OnUpdate(float elapse)
		{
			CloseButton.OnUpdate(elapse);
		}

		public interface IListener
		{
			void OnCloseButtonClick();
		}
	}
}
