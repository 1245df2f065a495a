/*
 * Drives the settings window by wrapping child objects of the window's GameObject as buttons,
 * sliders, checkboxes and images, and turning user input into IListener calls. It shows one button
 * set for main menu use and another for mosaic use. Checkbox and button clicks go straight to the
 * listener. Slider drags pass through private handlers that change sound or music volume live and
 * report the final value only when the drag ends. The Refresh methods pull current values from the
 * settings managers, the cursor manager and the screen into the widgets, and the owner must
 * forward frame ticks through OnUpdate.
 */
using Assets.Scripts.AssetBundles;
using DataBaseLib;
using UnityEngine;
namespace GameLogic
{
    public class SettingsWindowPanelGui : WindowPanelGui
    {
        /// <summary>
        /// Coordinate span passed to both volume sliders as their min and max; the slider maps the
        /// button's position inside this span to a 0..1 volume.
        /// </summary>
        private const int SliderMinValue = 90;
        private const int SliderMaxValue = 910;
        /// <summary>
        /// Selects which buttons the constructor shows: MainMenu keeps OK and Instruction, while
        /// Mosaic keeps Main Menu, Back and Skip.
        /// </summary>
        public enum StateType { MainMenu, Mosaic }
        readonly ApplicationConfig ApplicationConfig;
        readonly AssetBundleManager AssetBundleManager;
        readonly SettingsManager SettingsManager;
        readonly CursorManager CursorManager;
        readonly LateSettingsManager LateSettingsManager;
        readonly SoundManager SoundManager;
        readonly ResourceReferenceManager ResourceReferenceManager;

        readonly TooltipAnimButtonGui OkButton;
        readonly SliderGui SoundSliderGui;
        readonly SliderGui MusicSliderGui;
        readonly TextGui SoundCaption;
        readonly TextGui MusicCaption;
        readonly CheckboxGui FullscreenCheckbox;
        readonly CheckboxGui CustomCursorCheckbox;
        readonly CheckboxGui DarkThemeCheckbox;
        readonly GameObjectGui CaptionFrame;
        readonly TextGui Caption;
        readonly TooltipAnimButtonGui DifficultyButton;
        readonly TooltipAnimButtonGui InstructionButton;
        readonly TooltipAnimButtonGui SkipButton;
        readonly TooltipAnimButtonGui MainMenuButton;
        readonly TooltipAnimButtonGui BackButton;
        readonly AnimButtonGui LanguageButton;
        readonly AnimButtonGui CrystalButton;
        readonly AnimButtonGui DotButton;
        readonly ImageGui LanguageFlag;
        readonly ImageGui CrystalImage;
        readonly ImageGui CellImage;
        readonly ImageGui DotImage;
        readonly ILocalizer Localizer;
        /// <summary>
        /// Assigned by SetListener; the slider end handlers call it without a null check, so
        /// SetListener must run before any drag ends.
        /// </summary>
        IListener Listener;
        /// <summary>
        /// Preview sound played during a sound-volume drag; it is null outside a drag, which lets
        /// OnSoundStart avoid starting a second instance.
        /// </summary>
        AudioSourceInfo Sound;
        public SettingsWindowPanelGui(StateType stateType, IStateMachineShowTooltipPanel stateMachine, AssetBundleManager assetBundleManager, ApplicationConfig applicationConfig, SettingsManager settingsManager,
            LateSettingsManager lateSettingsManager, CursorManager cursorManager, ILocalizer localizer, ResourceReferenceManager resourceReferenceManager, GameObject gameObject)
            : base(gameObject)
        {
            ApplicationConfig = applicationConfig;
            AssetBundleManager = assetBundleManager;
            SettingsManager = settingsManager;
            LateSettingsManager = lateSettingsManager;
            CursorManager = cursorManager;
            Localizer = localizer;
            SoundManager = SoundManager.Instance;
            ResourceReferenceManager = resourceReferenceManager;

            // Each widget is looked up by child name under the window object, so every name used
            // here must match a child in the scene hierarchy; the images are looked up under their
            // buttons and the caption under its frame.
            OkButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipCloseWindow, stateMachine, GetChild("OkButton"));
            SoundSliderGui = new SliderGui(SliderMinValue, SliderMaxValue, SliderController.SliderControllerType.Horisontal, GetChild("SoundSlider"));
            MusicSliderGui = new SliderGui(SliderMinValue, SliderMaxValue, SliderController.SliderControllerType.Horisontal, GetChild("MusicSlider"));
            SoundCaption = new TextGui(GetChild("SoundCaption"));
            MusicCaption = new TextGui(GetChild("MusicCaption"));
            FullscreenCheckbox = new CheckboxGui(GetChild("FullscreenCheckbox"), localizer, LocalizedTextType.SettingsMenuFullscreen);
            CustomCursorCheckbox = new CheckboxGui(GetChild("CustomCursorCheckbox"), localizer, LocalizedTextType.SettingsMenuCustomCursor);
            DarkThemeCheckbox = new CheckboxGui(GetChild("DarkThemeCheckbox"), localizer, LocalizedTextType.SettingsDarkTheme);
            CaptionFrame = new GameObjectGui(GetChild("CaptionFrame"));
            Caption = new TextGui(CaptionFrame.GetChild("Caption"));
            DifficultyButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipDifficulty, stateMachine, GetChild("DifficultyButton"));
            InstructionButton = new TooltipAnimButtonGui(LocalizedTextType.SettingsInstruction, stateMachine, GetChild("InstructionButton"));
            SkipButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipSettingsSkip, stateMachine, GetChild("SkipButton"));
            MainMenuButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipMainMenu, stateMachine, GetChild("MainMenuButton"));
            BackButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipCloseWindow, stateMachine, GetChild("BackButton"));

            LanguageButton = new AnimButtonGui(GetChild("LanguageButton"));
            CrystalButton = new AnimButtonGui(GetChild("CrystalButton"));
            DotButton = new AnimButtonGui(GetChild("DotButton"));

            LanguageFlag = new ImageGui(LanguageButton.GetChild("LanguageFlag"));
            CrystalImage = new ImageGui(CrystalButton.GetChild("CrystalImage"));
            CellImage = new ImageGui(DotButton.GetChild("CellImage"));
            DotImage = new ImageGui(DotButton.GetChild("DotImage"));
            // On mobile the fullscreen and cursor options are hidden, and the window's virtual
            // height is set to 1050 while its width is kept.
            if (PlatformHelper.IsMobile())
            {
                FullscreenCheckbox.SetActive(false);
                CustomCursorCheckbox.SetActive(false);
                var virtualSize = this.GetVirtualSize2();
                virtualSize.Y = 1050;
                this.SetSize(virtualSize);
            }

            // The window starts hidden. Difficulty, Language, Crystal and Dot buttons are not
            // switched by state type here; Language visibility is set in RefreshSelectedLanguage.
            this.SetActive(false);
            OkButton.SetActive(stateType == StateType.MainMenu);
            MainMenuButton.SetActive(stateType == StateType.Mosaic);
            BackButton.SetActive(stateType == StateType.Mosaic);
            SkipButton.SetActive(stateType == StateType.Mosaic);

            InstructionButton.SetActive(stateType == StateType.MainMenu);
        }

        /// <summary>
        /// Rewrites every localized label after a language change. The volume captions go through
        /// RenderHelper.SetTextFitWidth with 80. The flag is refreshed last because it also depends
        /// on the selected language.
        /// </summary>
        public void RefreshLocalization()
        {
            Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuCaption));
            DifficultyButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsDifficulty));
            InstructionButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsInstruction));
            SkipButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsSkip));
            MainMenuButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsMainMenu));
            BackButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsBack));

            RenderHelper.SetTextFitWidth(SoundCaption, Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuSoundVolume), 80);
            RenderHelper.SetTextFitWidth(MusicCaption, Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuMusicVolume), 80);
            FullscreenCheckbox.RefreshLocalization();
            CustomCursorCheckbox.RefreshLocalization();
            DarkThemeCheckbox.RefreshLocalization();

            this.RefreshSelectedLanguage();
        }

        public void RefreshSelectedLanguage()
        {
            // Loads the flag sprite for the current language id from the localization asset
            // bundle. The language button is hidden when the config lists one language or none,
            // since there is nothing to switch to.
            Sprite sprite = AssetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.LocalizationFlag, SettingsManager.LanguageId.Value, "flag");
            LanguageFlag.SetSprite(sprite);

            LanguageButton.SetActive(ApplicationConfig.UsedLanguageList.Count > 1);
        }

        public void RefreshSelectedCrystal()
        {
            // Uses the palette index GameplayHelper.SettingsPaletIndex and no theme flag, so this
            // image does not change with dark theme.
            Sprite sprite = ResourceReferenceManager.GetCrystalSpriteName(SettingsManager.CurrentCrystalIndex, GameplayHelper.SettingsPaletIndex);
            CrystalImage.SetSprite(sprite);
        }

        public void RefreshSelectedDot()
        {
            // The dot sprite depends on both the dot index and the dark theme flag, so a theme
            // change needs this call as well as RefreshTheme.
            Sprite sprite = ResourceReferenceManager.GetDotSpriteName(SettingsManager.CurrentDotIndex, LateSettingsManager.DarkTheme.Value);
            DotImage.SetSprite(sprite);
        }

        public void RefreshTheme()
        {
            // Only updates the empty-cell background behind the dot preview; the dot itself is set
            // by RefreshSelectedDot.
            Sprite sprite = ResourceReferenceManager.GetCellEmptySpriteName(LateSettingsManager.DarkTheme.Value);
            CellImage.SetSprite(sprite);
        }

        public void RefreshButtonState()
        {
            // Fullscreen is read from Unity's Screen.fullScreen instead of a stored setting, so
            // the tick follows the actual window mode.
            FullscreenCheckbox.SetSelected(Screen.fullScreen);
            CustomCursorCheckbox.SetSelected(CursorManager.UseCustomCursor);
            DarkThemeCheckbox.SetSelected(LateSettingsManager.DarkTheme.Value);
        }



        /// <summary>
        /// Receives every user action from the window. Sound and music volumes arrive once per
        /// drag, at its end, while the live change during the drag goes directly to SoundManager.
        /// </summary>
        public interface IListener
        {
            void OnSettingsOkButtonClick();
            void OnSettingsSetSoundVolume(float volume);
            void OnSettingsSetMusicVolume(float volume);
            void OnChangeFullscreen(bool fullscreen);
            void OnChangeCustomCursor(bool customCursor);
            void OnChangeDarkTheme(bool darkTheme);
            void OnSettingsDifficultyButtonClick();
            void OnSettingsInstructionButtonClick();
            void OnSettingsSkipButtonClick();
            void OnSettingsMainMenuButtonClick();
            void OnSettingsBackButtonClick();

            void OnLanguageButtonClick();
            void OnCrystallButtonClick();
            void OnDotButtonClick();
        }

        /// <summary>
        /// Sliders are bound to this class's own handlers rather than to the listener, so volume
        /// can be applied during the drag and reported only at its end.
        /// </summary>
        public void SetListener(IListener listener)
        {
            Listener = listener;
            LanguageButton.SetClickAction(listener.OnLanguageButtonClick);
            CrystalButton.SetClickAction(listener.OnCrystallButtonClick);
            DotButton.SetClickAction(listener.OnDotButtonClick);
            OkButton.SetClickAction(listener.OnSettingsOkButtonClick);
            SoundSliderGui.SetDragAction(OnSoundStart, OnSoundProcess, OnSoundEnd);
            MusicSliderGui.SetDragAction(OnMusicStart, OnMusicProcess, OnMusicEnd);
            FullscreenCheckbox.SetListener(listener.OnChangeFullscreen);
            CustomCursorCheckbox.SetListener(listener.OnChangeCustomCursor);
            DarkThemeCheckbox.SetListener(listener.OnChangeDarkTheme);
            DifficultyButton.SetClickAction(listener.OnSettingsDifficultyButtonClick);
            InstructionButton.SetClickAction(listener.OnSettingsInstructionButtonClick);
            SkipButton.SetClickAction(listener.OnSettingsSkipButtonClick);
            MainMenuButton.SetClickAction(listener.OnSettingsMainMenuButtonClick);
            BackButton.SetClickAction(listener.OnSettingsBackButtonClick);
        }

        void OnMusicStart(float volume)
        {
        }

        /// <summary>
        /// Music volume follows the slider on every frame of the drag, so the change is audible
        /// while dragging; the listener is told only in OnMusicEnd.
        /// </summary>
        void OnMusicProcess(float volume)
        {
            SoundManager.SetMusicVolume(volume);
        }

        void OnMusicEnd(float volume)
        {
            Listener.OnSettingsSetMusicVolume(volume);
        }

        void OnSoundStart(float volume)
        {
            // Starts the settings sound as a preview so the new level can be heard while dragging;
            // the null check keeps a single instance if start fires again before the end.
            if (Sound == null)
            {
                Sound = SoundManager.Play(SoundType.SoundSettings);
            }
        }

        void OnSoundProcess(float volume)
        {
            // Applies the sound volume live, so the preview started in OnSoundStart plays at the
            // current slider level.
            SoundManager.SetSoundVolume(volume);
        }

        void OnSoundEnd(float volume)
        {
            // Reports the final volume first, then stops and despawns the preview and clears the
            // field so the next drag starts a fresh sound.
            Listener.OnSettingsSetSoundVolume(volume);
            if (Sound != null)
            {
                SoundManager.StopAndDespawn(Sound);
            }
            Sound = null;
        }

        public override void OnUpdate(float elapse)
        {
            // Forwards the frame tick to every interactive widget. A widget left out of this list
            // would not animate or respond, and the sliders need it to follow the mouse during a
            // drag.
            base.OnUpdate(elapse);

            LanguageButton.OnUpdate(elapse);
            CrystalButton.OnUpdate(elapse);
            DotButton.OnUpdate(elapse);
            FullscreenCheckbox.OnUpdate(elapse);
            CustomCursorCheckbox.OnUpdate(elapse);
            DarkThemeCheckbox.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
            SoundSliderGui.OnUpdate(elapse);
            MusicSliderGui.OnUpdate(elapse);
            DifficultyButton.OnUpdate(elapse);
            InstructionButton.OnUpdate(elapse);
            SkipButton.OnUpdate(elapse);
            MainMenuButton.OnUpdate(elapse);
            BackButton.OnUpdate(elapse);
        }

        public void RefreshSliderPosition()
        {
            // Places both slider buttons from the stored volumes. The setter clamps and moves the
            // button but fires no drag callbacks, so no preview sound plays and the listener is
            // not notified.
            SoundSliderGui.SlidePosition = SettingsManager.SoundVolume.Value;
            MusicSliderGui.SlidePosition = SettingsManager.MusicVolume.Value;
        }
    }
}
