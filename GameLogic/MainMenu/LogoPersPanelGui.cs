/*
 * Wraps the scene panel named LogoPersPanelGui. On construction it loads the logo sprite from the
 * asset bundle manager into the Logo child, and SetTrigger plays an animation trigger on the whole
 * panel.
 */
using Assets.Scripts.AssetBundles;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
	public class LogoPersPanelGui : AnimGameObjectGui
	{
		private LogoPersPanelGui(AssetBundleManager assetBundleManager, GameObject gameObject)
			: base(gameObject)
		{
			new ImageGui(GetChild("Logo")).SetSprite(assetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.Logo, "logo", "logo"));
		}

		public static LogoPersPanelGui Find(IResourceLoader resourceLoader, AssetBundleManager assetBundleManager)
		{
			var gameObject = RenderHelper.Find("LogoPersPanelGui");
			return new LogoPersPanelGui(assetBundleManager, gameObject);
		}

		public void SetTrigger(AnimationTriggerType trigger)
		{
			Play(trigger);
		}

		public void OnUpdate(float elapse)
		{
		}
	}
}
