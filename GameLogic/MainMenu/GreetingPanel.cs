/*
 * Shows a localized greeting with the player's name on the scene panel named GreetingPanel. The
 * name is kept so RefreshLocalization can re-format the text after a language switch.
 * HideGreetingText clears the name, so later refreshes leave the hidden text alone.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
	public class GreetingPanel : AnimGameObjectGui
	{
		private readonly ILocalizer Localizer;
		private readonly TextGui Text;
		private string PlayerName;

		private GreetingPanel(ILocalizer localizer, GameObject gameObject)
			: base(gameObject)
		{
			Localizer = localizer;
			Text = new TextGui(GetChild("Text"));
		}

		public static GreetingPanel Find(State state)
		{
			var gameObject = RenderHelper.Find("GreetingPanel");
			return new GreetingPanel(state.StateMachineData, gameObject);
		}

		public void SetGreetingText(string playerName)
		{
			PlayerName = playerName;
			Text.SetActive(true);
			RefreshLocalization();
		}

		public void HideGreetingText()
		{
			PlayerName = null;
			Text.SetActive(false);
		}

		public void RefreshLocalization()
		{
			if (PlayerName != null) {
				// The localized template's {0} placeholder takes the name; a template without it
				// shows no name.
				Text.SetText(string.Format(Localizer.GetLocalizedText(LocalizedTextType.MainMenuGreeting), PlayerName));
			}
		}

		public void OnUpdate(float elapse)
		{
		}
	}
}
