/*
 * Wraps two scene panels found by name, ZtmlPanelGui and BlackZtmlPanelGui, with no behaviour
 * beyond the base class. The subclass hides Find with its own static Find, so each type's Find
 * returns an instance of that type.
 */
using UnityEngine;

namespace GameLogic
{
	public class ZtmlPanelGui : AnimGameObjectGui
	{
		protected ZtmlPanelGui(GameObject gameObject)
			: base(gameObject)
		{
		}

		public static ZtmlPanelGui Find()
		{
			return new ZtmlPanelGui(RenderHelper.Find("ZtmlPanelGui"));
		}

		public void OnUpdate(float elapse)
		{
		}
	}

	public class BlackZtmlPanelGui : ZtmlPanelGui
	{
		private BlackZtmlPanelGui(GameObject gameObject)
			: base(gameObject)
		{
		}

		public new static BlackZtmlPanelGui Find()
		{
			return new BlackZtmlPanelGui(RenderHelper.Find("BlackZtmlPanelGui"));
		}
	}
}
