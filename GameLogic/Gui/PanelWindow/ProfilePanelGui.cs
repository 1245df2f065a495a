/*
 * Profile window with two sub-panels, shown one at a time. The main panel lists the profile slots
 * and has create, remove and OK buttons. The enter-name panel has a text input, an error line and
 * its own create button. ProfilePanelGui switches between them through ShowEnterName and leaves
 * every decision to its IListener: the listener supplies a default name, validates the typed name
 * through CheckPlayerName and creates the profile. SetListener must run before CreateNewProfile or
 * the main create button is used, because opening name entry calls the listener.
 */
using System;
using DataBaseLib;
using UnityEngine;
using UnityEngine.UI;

namespace GameLogic
{
    public class MainProfilePanelGui : GameObjectGui
    {
        /// <summary>
        /// One button per ProfileSet slot. Each is bound to a child named ProfileButton followed by
        /// the index's string form.
        /// </summary>
        public readonly Array1<ProfileSet, AnimButtonGui> ProfileButton = new Array1<ProfileSet, AnimButtonGui>(SetInfoHelper.ProfileSet);
        public readonly TextGui Caption;
        public readonly AnimButtonGui CreateButton;
        public readonly AnimButtonGui RemoveButton;
        public readonly TooltipAnimButtonGui OkButton;

        public MainProfilePanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
            : base(gameObject)
        {
            foreach (var index in ProfileButton.TraverseIndex())
                ProfileButton[index] = new AnimButtonGui(GetChild(string.Format("ProfileButton{0}", index)));

            Caption = new TextGui(GetChild("Caption"));
            CreateButton = new AnimButtonGui(GetChild("CreateButton"));
            RemoveButton = new AnimButtonGui(GetChild("RemoveButton"));
            OkButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipCloseWindow, stateMachine, GetChild("OkButton"));
        }

        public void SetProfile(Index1<ProfileSet> index, string playerName, bool current)
        {
            // A null name marks an empty slot: the button shows blank text and is disabled. The
            // Current child marks the active profile.
            ProfileButton[index].SetText(playerName ?? "");
            ProfileButton[index].SetEnable(playerName != null);
            ProfileButton[index].GetChild("Current").SetActive(current);
        }

        public void SetEnableCreateButton(bool enable)
        {
            CreateButton.SetEnable(enable);
        }

        public void SetEnableOk(bool enable)
        {
            OkButton.SetEnable(enable);
        }

        public void OnUpdate(float elapse)
        {
            // Every slot button is updated so each animates its own hover.
            foreach (var button in ProfileButton)
                button.OnUpdate(elapse);

            CreateButton.OnUpdate(elapse);
            RemoveButton.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
        }
    }

    public class ProfilePanelGui : WindowPanelGui
    {
        public readonly MainProfilePanelGui MainProfilePanelGui;
        private readonly ILocalizer Localizer;
        private readonly GameObjectGui EnterNamePanel;
        private readonly TextGui EnterNameCaption;
        private readonly InputField NameInput;
        private readonly TextGui ErrorText;
        private readonly AnimButtonGui CreateButton;
        /// <summary>
        /// Error key currently shown; None hides the error line. It is stored so
        /// RefreshLocalization can redraw the message in a newly chosen language.
        /// </summary>
        private LocalizedTextType Error = LocalizedTextType.None;
        private IListener Listener;

        private ProfilePanelGui(IStateMachineShowTooltipPanel stateMachine, ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            MainProfilePanelGui = new MainProfilePanelGui(stateMachine, GetChild("MainProfilePanel"));
            EnterNamePanel = new GameObjectGui(GetChild("EnterNamePanel"));
            EnterNameCaption = new TextGui(EnterNamePanel.GetChild("Caption"));
            NameInput = EnterNamePanel.GetChild("NameInput").GetComponent<InputField>();
            ErrorText = new TextGui(EnterNamePanel.GetChild("ErrorText"));
            CreateButton = new AnimButtonGui(EnterNamePanel.GetChild("CreateButton"));
            // Works before any listener is set: the listener is consulted only when show is true,
            // and Localizer is already assigned for the RefreshLocalization that SetError
            // triggers.
            ShowEnterName(false);
        }

        public static ProfilePanelGui Find(IStateMachine stateMachine, StateMachineData stateMachineData)
        {
            return new ProfilePanelGui(stateMachine, stateMachineData, RenderHelper.Find("ProfilePanelGui"));
        }

        public void SetListener(IListener listener)
        {
            Listener = listener;
            foreach (var index in MainProfilePanelGui.ProfileButton.TraverseIndex())
            {
                // Copied so that each click lambda captures its own slot index.
                var profileIndexLocal = index;
                MainProfilePanelGui.ProfileButton[index].SetClickAction(() => listener.OnProfileProfileButtonClick(profileIndexLocal));
            }

            // The main create button only opens name entry. The profile itself is created by the
            // enter-name panel's create button.
            MainProfilePanelGui.CreateButton.SetClickAction(() => ShowEnterName(true));
            MainProfilePanelGui.RemoveButton.SetClickAction(listener.OnProfileRemoveButtonClick);
            MainProfilePanelGui.OkButton.SetClickAction(listener.OnProfileOkButtonClick, SoundType.Click1);
            CreateButton.SetClickAction(OnCreateButtonClick);
        }

        public void CreateNewProfile()
        {
            // Plays the show animation and goes straight to name entry, skipping the profile list.
            SetVisible(true);
            ShowEnterName(true);
        }

        private void ShowEnterName(bool show)
        {
            MainProfilePanelGui.SetActive(!show);
            EnterNamePanel.SetActive(show);
            // Clears any error left from a previous attempt whenever the panel switches.
            SetError(LocalizedTextType.None);
            if (show)
                NameInput.text = Listener.GetNewPlayerName();
        }

        private void OnCreateButtonClick()
        {
            var playerName = NameInput.text;
            // An empty or duplicate name keeps the panel open and shows an error. Any other
            // result, including Ok, closes the window and then passes the name to the listener.
            switch (Listener.CheckPlayerName(playerName))
            {
                case CreateProfileResult.ErrorNameEmpty:
                    SetError(LocalizedTextType.ProfileMenuErrorNameEmpty);
                    break;

                case CreateProfileResult.ErrorNameExist:
                    SetError(LocalizedTextType.ProfileMenuErrorNameExist);
                    break;

                default:
                    // Resets to the main panel, so the window next opens on the profile list.
                    ShowEnterName(false);
                    SetVisible(false);
                    Listener.OnProfileCreateButtonClick(playerName);
                    break;
            }
        }

        private void SetError(LocalizedTextType error)
        {
            Error = error;
            ErrorText.SetActive(error != LocalizedTextType.None);
            // Redraws every text, not only the error, so the message appears in the current
            // language.
            RefreshLocalization();
        }

        public void RefreshLocalization()
        {
            MainProfilePanelGui.Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuCaption));
            MainProfilePanelGui.CreateButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuCreate));
            MainProfilePanelGui.RemoveButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuRemove));
            EnterNameCaption.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuEnterNameCaption));
            CreateButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuCreate));
            ErrorText.SetText(Error == LocalizedTextType.None ? "" : Localizer.GetLocalizedText(Error));
        }

        /// <summary>
        /// Drives the main panel's buttons and the enter-name create button, whichever sub-panel is
        /// active.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            MainProfilePanelGui.OnUpdate(elapse);
            CreateButton.OnUpdate(elapse);
        }

        public enum CreateProfileResult
        {
            Ok,
            ErrorNameEmpty,
            ErrorNameExist
        }

        public interface IListener
        {
            string GetNewPlayerName();
            void OnProfileOkButtonClick();
            void OnProfileRemoveButtonClick();
            CreateProfileResult CheckPlayerName(string playerName);
            void OnProfileCreateButtonClick(string playerName);
            void OnProfileProfileButtonClick(Index1<ProfileSet> index);
        }
    }
}
