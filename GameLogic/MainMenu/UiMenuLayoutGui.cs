/*
 * Builds the main-menu layout: one flag button per configured language and a more-games button.
 * Each flag button is bound to the child named FlagButton_ plus the language id and shows that
 * language's flag sprite. SetListener binds clicks to the listener, RefreshLocalization relabels
 * the more-games button, and OnUpdate advances every button each frame.
 */
using System.Collections.Generic;
using Assets.Scripts.AssetBundles;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
	public class UiMenuLayoutGui : AnimGameObjectGui
	{
		private readonly ILocalizer Localizer;
		private readonly Dictionary<string, AnimButtonGui> FlagButton = new Dictionary<string, AnimButtonGui>();
		private readonly AnimButtonGui MoreGamesButton;

		private UiMenuLayoutGui(StateMachineData stateMachineData, GameObject gameObject)
			: base(gameObject)
		{
			Localizer = stateMachineData;
			// Language ids are dictionary keys, so a duplicate id in the configuration makes Add
			// throw.
			foreach (var languageId in stateMachineData.ApplicationConfig.UsedLanguageList) {
				var button = new AnimButtonGui(GetChild("FlagButton_" + languageId));
				button.SetSprite(stateMachineData.AssetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.LocalizationFlag, languageId, "flag"));
				FlagButton.Add(languageId, button);
			}
			MoreGamesButton = new AnimButtonGui(GetChild("MoreGamesButton"));
		}

		public static UiMenuLayoutGui Find(StateMachineData stateMachineData)
		{
			var gameObject = RenderHelper.Find("UiMenuLayoutGui");
			return new UiMenuLayoutGui(stateMachineData, gameObject);
		}

		public void SetListener(IListener listener)
		{
			foreach (var pair in FlagButton) {
				// Each click lambda captures the id of its own button, e.g. the flag built for id
				// en calls OnSelectLanguage("en").
				var languageId = pair.Key;
				pair.Value.SetClickAction(() => listener.OnSelectLanguage(languageId));
			}
			// The method group binds to the listener given here, so a later SetListener call is
			// needed to change it.
			MoreGamesButton.SetClickAction(listener.OnMoreGamesClick);
		}

		public void RefreshLocalization()
		{
			MoreGamesButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.MoreGamesMoreGames));
		}

		public void OnUpdate(float elapse)
		{
			foreach (var button in FlagButton.Values) {
				button.OnUpdate(elapse);
			}
			MoreGamesButton.OnUpdate(elapse);
		}

		public interface IListener
		{
			void OnSelectLanguage(string languageId);
			void OnMoreGamesClick();
		}
	}
}
