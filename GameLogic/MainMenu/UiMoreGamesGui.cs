/*
 * Shows the more-games panel: a caption, a close button and one button per configured URL, each
 * labelled with the URL itself. Init must run before SetListener, because SetListener pairs
 * GameButton entries with MoreGamesUrlList by position and only sees buttons that Init has
 * created. Init also hides the panel. RefreshLocalization sets the caption and close-button texts.
 */
using System.Collections.Generic;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class UiMoreGamesGui : AnimGameObjectGui
	{
		private readonly ILocalizer Localizer;
		private readonly List<string> MoreGamesUrlList;
		/// <summary>
		/// Filled by Init in URL order, so entry i of this list belongs to entry i of
		/// MoreGamesUrlList.
		/// </summary>
		private readonly List<AnimButtonGui> GameButton = new List<AnimButtonGui>();
		private readonly TextGui Caption;
		private readonly AnimButtonGui CloseButton;

		private UiMoreGamesGui(StateMachineData stateMachineData, GameObject gameObject)
			: base(gameObject)
		{
			Localizer = stateMachineData;
			MoreGamesUrlList = stateMachineData.ApplicationConfig.MoreGamesUrlList;
			Caption = new TextGui(GetChild("Caption"));
			CloseButton = new AnimButtonGui(GetChild("CloseButton"));
		}

		public static UiMoreGamesGui Find(StateMachineData stateMachineData)
		{
			var gameObject = RenderHelper.Find("UiMoreGamesGui");
			return new UiMoreGamesGui(stateMachineData, gameObject);
		}

		public void Init()
		{
			foreach (var pair in MoreGamesUrlList.TraverseWithIndex()) {
				// Children are looked up as GameButton0, GameButton1 and so on in URL order, so
				// the panel needs one such child per configured URL.
				var button = new AnimButtonGui(GetChild("GameButton" + pair.Index));
				button.SetText(pair.Object);
				GameButton.Add(button);
			}
			SetVisible(false, true);
		}

		public void SetListener(IListener listener)
		{
			foreach (var pair in GameButton.TraverseWithIndex()) {
				// The URL is read into a local so each click lambda keeps its own, e.g. the button
				// at index 1 reports MoreGamesUrlList[1].
				var url = MoreGamesUrlList[pair.Index];
				pair.Object.SetClickAction(() => listener.OnMoreGamesButtonClick(url));
			}
			CloseButton.SetClickAction(listener.OnMoreGamesHideClick);
		}

		public void RefreshLocalization()
		{
			Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.MoreGamesMoreGames));
			CloseButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.MoreGamesClose));
		}

		public void OnUpdate(float elapse)
		{
			foreach (var button in GameButton) {
				button.OnUpdate(elapse);
			}
			CloseButton.OnUpdate(elapse);
		}

		public interface IListener
		{
			void OnMoreGamesButtonClick(string url);
			void OnMoreGamesHideClick();
		}
	}
}
