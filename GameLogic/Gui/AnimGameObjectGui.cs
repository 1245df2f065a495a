/*
 * Shows and hides a GameObject by setting Animator triggers named after the AnimationTriggerType
 * values. WindowPanelGui adds an empty per-frame OnUpdate that concrete panels override.
 */
using UnityEngine;

namespace GameLogic
{
    public enum AnimationTriggerType
    {
        Show,
        ShowInstantly,
        Hide
    }

    public class AnimGameObjectGui : GameObjectGui
    {
        public AnimGameObjectGui(GameObject gameObject)
            : base(gameObject)
        {
        }

        public void Play(AnimationTriggerType trigger)
        {
            // The object is activated for both Show kinds before the trigger is set. For Hide it
            // is deactivated at once.
            GameObject.SetActive(trigger != AnimationTriggerType.Hide);
            // The Animator must define triggers named exactly Show, ShowInstantly and Hide.
            GameObject.GetComponent<Animator>().SetTrigger(trigger.ToString());
        }

        public virtual void Show()
        {
            Play(AnimationTriggerType.Show);
        }

        public void Hide()
        {
            Play(AnimationTriggerType.Hide);
        }

        public void SetVisible(bool visible)
        {
            SetVisible(visible, false);
        }

        public void SetVisible(bool visible, bool instantly)
        {
            if (!visible)
                Hide();
            else
                Play(instantly ? AnimationTriggerType.ShowInstantly : AnimationTriggerType.Show);
        }
    }

    public class WindowPanelGui : AnimGameObjectGui
    {
        public WindowPanelGui(GameObject gameObject)
            : base(gameObject)
        {
        }

        public virtual void OnUpdate(float elapse)
        {
        }
    }
}
