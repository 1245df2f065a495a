/*
 * Button variants built on AnimButtonGui. TooltipAnimButtonGui plays a sound before its click
 * action and asks the state machine to show a localized tooltip when hover starts and hide it when
 * hover ends. CheckboxGui flips a Check child on each click and reports the new state to a
 * listener. DotButtonGui sets its sprite from its dot index and a theme flag.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class TooltipAnimButtonGui : AnimButtonGui
    {
        private readonly LocalizedTextType Tooltip;
        private readonly IStateMachineShowTooltipPanel StateMachine;
        /// <summary>
        /// Set with the current hover state each frame; BecomeTrue and BecomeFalse are then checked
        /// to show or hide the tooltip.
        /// </summary>
        private VersionBool Over = new VersionBool(false);

        public TooltipAnimButtonGui(LocalizedTextType tooltip, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
            : base(gameObject)
        {
            Tooltip = tooltip;
            StateMachine = stateMachine;
        }

        public void SetClickAction(Action action, SoundType soundType)
        {
            SetClickAction(() =>
            {
                // The sound plays through the shared SoundManager instance before the action runs.
                SoundManager.Instance.Play(soundType);
                action();
            });
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            // Hover comes from the virtual GetOver, so a subclass override changes what counts as
            // hovered for both the scale and the tooltip.
            Over.Set(GetOver());
            if (Over.BecomeTrue())
                StateMachine.ShowTooltipPanel(Tooltip, this);
            if (Over.BecomeFalse())
                StateMachine.HideTooltipPanel();
        }
    }

    public class CheckboxGui : AnimButtonGui
    {
        private readonly ILocalizer Localizer;
        private readonly LocalizedTextType Caption;
        private bool Selected;
        private Action<bool> Listener;

        public CheckboxGui(GameObject gameObject, ILocalizer localizer, LocalizedTextType caption)
            : base(gameObject)
        {
            Localizer = localizer;
            Caption = caption;
            // A click flips the state, updates the Check child and then reports the new value.
            // SetListener must be called before the first click.
            SetClickAction(() =>
            {
                SetSelected(!Selected);
                Listener(Selected);
            });
        }

        public void RefreshLocalization()
        {
            SetText(Localizer.GetLocalizedText(Caption));
        }

        public void SetSelected(bool selected)
        {
            Selected = selected;
            // Looks up the Check child on every call, and throws if it is missing.
            GetChild("Check").SetActive(selected);
        }

        public void SetListener(Action<bool> listener)
        {
            Listener = listener;
        }
    }

    public class DotButtonGui : AnimButtonGui
    {
        private readonly ResourceReferenceManager ResourceReferenceManager;
        private readonly Index1<DotSet> Index;

        public DotButtonGui(ResourceReferenceManager resourceReferenceManager, Index1<DotSet> index, GameObject gameObject)
            : base(gameObject)
        {
            ResourceReferenceManager = resourceReferenceManager;
            Index = index;
        }

        public void Set(bool darkTheme)
        {
            // Picks the sprite for this button's dot index in the given theme. It must be called
            // again when the theme changes.
            SetSprite(ResourceReferenceManager.GetDotSpriteName(Index, darkTheme));
        }
    }
}
