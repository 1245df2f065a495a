/*
 * Runs the whole game through Host, which takes text commands: type, click, drag, hover, leave,
 * gui, wait and show. The show command writes the active objects into the shared StringWriter, and
 * the tests search that text for object paths, quoted texts, sprite names, [disabled] marks, the
 * current state and the list of drawn debug buttons. Some tests also read or set profile and
 * settings values directly through StateMachineData. Execute reports whether the game is still
 * running, returning false once it has quit.
 */
using System;
using System.IO;
using System.Linq;
using DataBaseLib;
using Example;
using GameLogic;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The game runs from Main through the engine's stand-in, driven as the host example drives it.
    public class GameTests
    {
        /// <summary>
        /// The player name follows the path after one space, so "type &lt;path&gt; Ann" enters Ann.
        /// </summary>
        private const string NameInput = "ProfilePanelGui/EnterNamePanel/NameInput";
        private const string CreateButton = "ProfilePanelGui/EnterNamePanel/CreateButton";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own writer for
        /// everything its host prints.
        /// </summary>
        private readonly StringWriter Output = new StringWriter();

        private Host Start(params string[] commands)
        {
            var host = new Host(DataBaseTests.StreamingAssets, Output);
            Run(host, commands);
            return host;
        }

        private Host StartWithProfile(string playerName, params string[] commands)
        {
            // Creates the profile through the name panel, as a new player would, so the main menu
            // is open before the extra commands run.
            var host = Start("type " + NameInput + " " + playerName, "click " + CreateButton);
            Run(host, commands);
            return host;
        }

        private static void Run(Host host, params string[] commands)
        {
            foreach (var command in commands)
                host.Execute(command);
        }

        private string Show(Host host, params string[] commands)
        {
            Run(host, commands);
            // Clearing first keeps output from earlier commands out of the returned text.
            Output.GetStringBuilder().Clear();
            host.Execute("show");
            return Output.ToString();
        }

        private static StateMachineData Data(Host host)
        {
            return host.Game.StateMachine.StateMachineData;
        }

        [Fact]
        public void FirstStartAsksForAProfile()
        {
            var host = Start();
            var shown = Show(host);
            // With no profile yet, the name field starts at "Player" and the main menu is absent.
            Assert.Contains(NameInput + " input=\"Player\"", shown);
            Assert.DoesNotContain("MainPanelGui", shown);

            // The command ends in two spaces, so the typed name is a single blank, which is
            // rejected as empty.
            Assert.Contains("ErrorText \"Enter a name\"", Show(host, "type " + NameInput + "  ", "click " + CreateButton));
            shown = Show(host, "type " + NameInput + " Ann", "click " + CreateButton);
            Assert.Contains("GreetingPanel/Text \"Hello, Ann!\"", shown);
            Assert.DoesNotContain("ProfilePanelGui", shown);

            // A second profile with the taken name is refused with an error, and the count below
            // shows only one defined record.
            shown = Show(host, "click MainPanelGui/ProfileButton", "click ProfilePanelGui/MainProfilePanel/CreateButton");
            Assert.Contains(NameInput + " input=\"Player\"", shown);
            shown = Show(host, "type " + NameInput + " Ann", "click " + CreateButton);
            Assert.Contains("ErrorText \"This name is taken\"", shown);
            Assert.Equal(1, Data(host).ProfileManager.ProfileRecord.Count(record => record.IsDef()));
        }

        [Fact]
        public void ProfilePanelSelectsCreatesAndRemoves()
        {
            // The newly created profile, Bob, becomes the current one.
            var host = StartWithProfile("Ann", "click MainPanelGui/ProfileButton", "click ProfilePanelGui/MainProfilePanel/CreateButton",
                "type " + NameInput + " Bob", "click " + CreateButton);
            Assert.Contains("GreetingPanel/Text \"Hello, Bob!\"", Show(host));

            // Clicking slot 0 marks Ann as Current in the panel; slot 2 holds no profile and stays
            // disabled.
            var shown = Show(host, "click MainPanelGui/ProfileButton", "click ProfilePanelGui/MainProfilePanel/ProfileButton0");
            Assert.Contains("ProfileButton0/Text \"Ann\"", shown);
            Assert.Contains("ProfileButton0/Current", shown);
            Assert.DoesNotContain("ProfileButton1/Current", shown);
            Assert.Contains("ProfileButton2 [disabled]", shown);
            // Ok makes the highlighted slot the current profile.
            Assert.Contains("GreetingPanel/Text \"Hello, Ann!\"", Show(host, "click ProfilePanelGui/MainProfilePanel/OkButton"));

            // Remove asks for confirmation first; No closes the dialogue and keeps Ann.
            shown = Show(host, "click MainPanelGui/ProfileButton", "click ProfilePanelGui/MainProfilePanel/RemoveButton");
            Assert.Contains("DialoguePanelGui/Text \"Remove this profile?\"", shown);
            shown = Show(host, "click DialoguePanelGui/NoButton");
            Assert.DoesNotContain("DialoguePanelGui", shown);
            Assert.Contains("ProfileButton0/Text \"Ann\"", shown);

            // Yes removes Ann and leaves slot 0 empty instead of moving Bob down. Ok stays
            // disabled, and clicking it does nothing until a filled slot is chosen: here Bob's
            // slot 1.
            shown = Show(host, "click ProfilePanelGui/MainProfilePanel/RemoveButton", "click DialoguePanelGui/YesButton");
            Assert.Contains("ProfileButton0 [disabled]", shown);
            Assert.Contains("MainProfilePanel/OkButton [disabled]", shown);
            Assert.Contains("MainProfilePanel/OkButton [disabled]", Show(host, "click ProfilePanelGui/MainProfilePanel/OkButton"));
            Assert.Contains("GreetingPanel/Text \"Hello, Bob!\"", Show(host, "click ProfilePanelGui/MainProfilePanel/ProfileButton1",
                "click ProfilePanelGui/MainProfilePanel/OkButton"));
        }

        [Fact]
        public void StoreAndHelp()
        {
            var host = StartWithProfile("Ann");
            var shown = Show(host, "click MainPanelGui/HelpButton");
            Assert.Contains("HelpPanelGui/Caption \"How to play\"", shown);
            Assert.DoesNotContain("MainPanelGui", shown);
            shown = Show(host, "click HelpPanelGui/OkButton");
            Assert.DoesNotContain("HelpPanelGui", shown);
            Assert.Contains("MainPanelGui/StoreButton", shown);

            // The store is its own state; its panel appears and the top-right panel with the close
            // button goes away.
            shown = Show(host, "click MainPanelGui/StoreButton");
            Assert.Contains("state: Store", shown);
            Assert.Contains("BlackZtmlPanelGui", shown);
            Assert.DoesNotContain("MainTopRightPanelGui", shown);
        }

        [Fact]
        public void PlayAsksDifficultyThenThemeOnceThenOpensTheLevelMenu()
        {
            var host = StartWithProfile("Ann");
            // With the mode still unset, Play first asks for the difficulty and shows Normal as
            // preselected.
            var shown = Show(host, "click MainPanelGui/PlayButton");
            Assert.Contains("DifficultyPanelGui/NormalButton/Selection", shown);
            Assert.Contains("ExpertButton/Text \"Expert\"", shown);
            // Choosing Expert stores GameplayMode.Hard and moves on to the theme panel.
            Assert.Contains("ThemePanelGui/OkButton", Show(host, "click DifficultyPanelGui/ExpertButton"));
            Assert.Equal(GameplayMode.Hard, Data(host).ProfileManager.CurrentProfile.GameplayMode);
            Assert.Contains("state: LevelMenu 0", Show(host, "click ThemePanelGui/OkButton"));

            // Once expert mode is set from the settings, Play skips both panels and opens the
            // level menu directly.
            host = StartWithProfile("Bob", "click MainPanelGui/SettingsButton", "click SettingsPanelGui/ExpertModeCheckbox",
                "click SettingsPanelGui/OkButton");
            Assert.Contains("state: LevelMenu 0", Show(host, "click MainPanelGui/PlayButton"));
        }

        [Fact]
        public void SettingsSlidersSetTheVolumesAndStopAtTheirEnds()
        {
            var host = StartWithProfile("Ann", "click MainPanelGui/SettingsButton");
            var settings = Data(host).SettingsManager;
            Assert.Contains("SettingsPanelGui/SoundCaption \"Sound\"", Show(host));

            // The knob's x maps to volume as (x - 90) / 820, so 0.5 sits at 0.5 * 820 + 90 = 500.
            // A relative drag of -410 reaching 0.5 therefore means the knob started at 910, the
            // full-volume end.
            host.Execute("drag SettingsPanelGui/SoundSlider/Button -410");
            Assert.Equal(0.5f, settings.SoundVolume.Value, 3);
            Assert.Equal(500, Data(host).SettingsManager.SoundVolume.Value * 820 + 90, 1);
            // Drags far past either end clamp to 0 and 1, and moving the music slider leaves the
            // sound volume at 0.5.
            host.Execute("drag SettingsPanelGui/MusicSlider/Button -2000");
            Assert.Equal(0, settings.MusicVolume.Value);
            host.Execute("drag SettingsPanelGui/MusicSlider/Button 5000");
            Assert.Equal(1, settings.MusicVolume.Value);
            Assert.Equal(0.5f, settings.SoundVolume.Value, 3);

            // Moving the sound slider must not add AudioSource components to SoundManager; the
            // count is the same before and after.
            var sources = GameObject.Find("SoundManager").GetComponents<AudioSource>().Length;
            host.Execute("drag SettingsPanelGui/SoundSlider/Button 10");
            Assert.Equal(sources, GameObject.Find("SoundManager").GetComponents<AudioSource>().Length);
        }

        [Fact]
        public void SettingsCheckboxesAndButtons()
        {
            var host = StartWithProfile("Ann", "click MainPanelGui/SettingsButton");
            var data = Data(host);
            // Each checkbox click flips one setting. The asserts read them back: the screen mode,
            // the custom cursor, the dark theme and expert mode (Hard).
            var shown = Show(host, "click SettingsPanelGui/FullscreenCheckbox", "click SettingsPanelGui/CustomCursorCheckbox",
                "click SettingsPanelGui/DarkThemeCheckbox", "click SettingsPanelGui/ExpertModeCheckbox");
            Assert.True(Screen.fullScreen);
            Assert.True(data.CursorManager.UseCustomCursor);
            Assert.True(data.Data.LateSettingsManager.DarkTheme.Value);
            Assert.Equal(GameplayMode.Hard, data.ProfileManager.CurrentProfile.GameplayMode);
            Assert.Contains("FullscreenCheckbox/Check", shown);
            // With the dark theme on, the preview cell and dot switch to their Dark sprites.
            Assert.Contains("DotButton/CellImage sprite=Cell/CellEmptyDark", shown);
            Assert.Contains("DotButton/DotImage sprite=Dot/Dot0Dark", shown);
            // A second click on the same checkbox turns fullscreen back off.
            Show(host, "click SettingsPanelGui/FullscreenCheckbox");
            Assert.False(Screen.fullScreen);

            // Each preview button steps its index by one, so crystal and dot both go from 0 to 1,
            // as the sprite names show.
            shown = Show(host, "click SettingsPanelGui/CrystalButton", "click SettingsPanelGui/DotButton");
            Assert.Contains("CrystalImage sprite=Crystal/Crystal1PaletteLev013", shown);
            Assert.Contains("DotImage sprite=Dot/Dot1Dark", shown);
            Assert.Equal(1, data.SettingsManager.CurrentCrystalIndex.Value);

            // Opened from settings, the difficulty panel preselects Expert because the checkbox
            // set Hard. Picking Normal returns to settings, without the theme panel that Play
            // shows.
            shown = Show(host, "click SettingsPanelGui/DifficultyButton");
            Assert.Contains("DifficultyPanelGui/ExpertButton/Selection", shown);
            shown = Show(host, "click DifficultyPanelGui/NormalButton");
            Assert.Equal(GameplayMode.Normal, data.ProfileManager.CurrentProfile.GameplayMode);
            Assert.Contains("SettingsPanelGui/OkButton", shown);
            Assert.DoesNotContain("ThemePanelGui", shown);

            Assert.Contains("HelpPanelGui/Text", Show(host, "click SettingsPanelGui/InstructionButton"));
            Assert.Contains("SettingsPanelGui/Caption", Show(host, "click HelpPanelGui/OkButton"));

            // The language button switches the id to ru and retranslates the open panel at once.
            // The flag sprite follows the new language, and SkipButton is no longer listed.
            shown = Show(host, "click SettingsPanelGui/LanguageButton");
            Assert.Equal("ru", data.SettingsManager.LanguageId.Value);
            Assert.Contains("SettingsPanelGui/CaptionFrame/Caption \"Настройки\"", shown);
            Assert.Contains("LanguageFlag sprite=LocalizationFlag/ru/flag", shown);
            Assert.DoesNotContain("SkipButton", shown);

            // Closing settings keeps Russian, so the greeting is now in Russian.
            shown = Show(host, "click SettingsPanelGui/OkButton");
            Assert.DoesNotContain("SettingsPanelGui", shown);
            Assert.Contains("GreetingPanel/Text \"Привет, Ann!\"", shown);
        }

        [Fact]
        public void ThemePanelChoosesDotCrystalAndDarkTheme()
        {
            var host = StartWithProfile("Ann", "click MainPanelGui/PlayButton", "click DifficultyPanelGui/NormalButton");
            // Choosing dot 2 and crystal 3 updates the preview grid at once. The dark checkbox
            // then moves the dots and empty cells, and the panel's own dot buttons, to their Dark
            // sprites.
            var shown = Show(host, "click ThemePanelGui/DotButton2", "click ThemePanelGui/CrystalButton3", "click ThemePanelGui/DarkThemeCheckbox");
            var settings = Data(host).SettingsManager;
            Assert.Equal((2, 3), (settings.CurrentDotIndex.Value, settings.CurrentCrystalIndex.Value));
            Assert.True(Data(host).Data.LateSettingsManager.DarkTheme.Value);
            Assert.Contains("CellConner/Cell_1_1/DotIcon sprite=Dot/Dot2Dark", shown);
            Assert.Contains("CellConner/Cell_1_2/CrystalIcon sprite=Crystal/Crystal3PaletteLev196", shown);
            Assert.Contains("CellConner/Cell_0_0 sprite=Cell/CellEmptyDark", shown);
            Assert.Contains("ThemePanelGui/DotButton0 sprite=Dot/Dot0Dark", shown);
            Assert.Contains("state: LevelMenu 0", Show(host, "click ThemePanelGui/OkButton"));
        }

        [Fact]
        public void CloseAsksThenQuits()
        {
            var host = StartWithProfile("Ann");
            // Close asks before quitting.
            Assert.Contains("DialoguePanelGui/Text \"Quit the game?\"", Show(host, "click MainTopRightPanelGui/CloseButton"));
            // Execute returns true while the game runs: No keeps it going, and closing can be
            // asked again.
            Assert.True(host.Execute("click DialoguePanelGui/NoButton"));
            Assert.True(host.Execute("click MainTopRightPanelGui/CloseButton"));
            // Yes ends the game, which Execute reports by returning false.
            Assert.False(host.Execute("click DialoguePanelGui/YesButton"));
        }

        [Fact]
        public void LanguageFlagsSwitchTheTexts()
        {
            var host = StartWithProfile("Ann");
            // Each flag button switches every visible text at once, the greeting and the
            // more-games caption alike.
            var shown = Show(host, "click UiMenuLayoutGui/FlagButton_ru");
            Assert.Contains("GreetingPanel/Text \"Привет, Ann!\"", shown);
            Assert.Contains("MoreGamesButton/Text \"Другие игры\"", shown);
            Assert.Contains("GreetingPanel/Text \"Hello, Ann!\"", Show(host, "click UiMenuLayoutGui/FlagButton_en"));

            // After switching to "de", the Play tooltip still reads the English "Play".
            host.Game.StateMachine.SwitchLanguage("de");
            Assert.Equal("Play", Data(host).GetLocalizedText(LocalizedTextType.TooltipPlayButton));
        }

        [Fact]
        public void MoreGamesOpensAnAddressAndHides()
        {
            var host = StartWithProfile("Ann");
            // The more-games panel lists one game button, labelled with its address, plus a
            // localized Close.
            var shown = Show(host, "click UiMenuLayoutGui/MoreGamesButton");
            Assert.Contains("UiMoreGamesGui/GameButton0/Text \"https://example.com/games\"", shown);
            Assert.Contains("UiMoreGamesGui/CloseButton/Text \"Close\"", shown);

            // The stub's OpenURL only prints to Console, so the test captures Console.Out. It
            // restores the writer in finally, even if the click throws, so later output is not
            // redirected.
            var console = Console.Out;
            var opened = new StringWriter();
            Console.SetOut(opened);
            try
            {
                host.Execute("click UiMoreGamesGui/GameButton0");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("OpenURL https://example.com/games", opened.ToString().Trim());
            // Close hides the more-games panel again.
            Assert.DoesNotContain("UiMoreGamesGui", Show(host, "click UiMoreGamesGui/CloseButton"));
        }

        [Fact]
        public void TooltipShowsOnHover()
        {
            var host = StartWithProfile("Ann");
            // Hovering shows the tooltip with the button's localized text, and leaving hides it.
            Assert.Contains("TooltipPanelGui/Text \"Settings\"", Show(host, "hover MainPanelGui/SettingsButton"));
            Assert.DoesNotContain("TooltipPanelGui", Show(host, "leave MainPanelGui/SettingsButton"));
        }

        [Fact]
        public void CheatAndDevtesterButtons()
        {
            // Cheat commands issued before any profile exists leave the name entry showing.
            var shown = Show(Start("gui Complete all levels", "gui Reset current profile"));
            Assert.Contains(NameInput + " input=\"Player\"", shown);

            var host = StartWithProfile("Ann");
            shown = Show(host);
            // An ordinary profile gets these four debug buttons in this order, and nothing is yet
            // marked for attention in the store.
            Assert.Contains("gui: Complete all levels | Editor | Reset current profile | Reset all profiles", shown);
            Assert.DoesNotContain("AttentionIcon", shown);

            // Completing every level from 0 money pays 660; MoneyAndProgressRules shows levels 0
            // and 2 paying 440, so level 1 pays 220. That is enough to buy something, so the store
            // button gets its attention icon. Resetting the profile clears the money and the icon
            // but keeps the name.
            shown = Show(host, "gui Complete all levels");
            Assert.Contains("MainPanelGui/StoreButton/AttentionIcon", shown);
            Assert.Equal(660, Data(host).ProfileManager.CurrentProfile.Money);
            Assert.DoesNotContain("AttentionIcon", Show(host, "gui Reset current profile"));
            Assert.Equal("Ann", Data(host).ProfileManager.CurrentProfile.PlayerName);
            // Resetting all profiles removes them all and returns to name entry.
            shown = Show(host, "gui Reset all profiles");
            Assert.Contains(NameInput, shown);
            Assert.DoesNotContain("MainPanelGui", shown);

            // The name devtester gets a different set of debug buttons, including Reset purchase,
            // which clears the unlock-all-levels purchase.
            host = StartWithProfile("devtester");
            Assert.Contains("gui: Editor | Reset purchase | Complete all levels", Show(host));
            Data(host).SettingsManager.PurchaseUnlockAllLevels.Value = true;
            host.Execute("gui Reset purchase");
            Assert.False(Data(host).SettingsManager.PurchaseUnlockAllLevels.Value);
            // The wait 1 command runs a second of frames so the switch to the Editor state
            // completes before show. The Editor draws no debug buttons, hence the empty list.
            shown = Show(host, "gui Editor", "wait 1");
            Assert.Contains("state: Editor", shown);
            Assert.Contains("gui: \n", shown);
        }
    
        [Fact]
        public void ProfileRules()
        {
            var host = StartWithProfile("Ann");
            var profiles = Data(host).ProfileManager;
            // A blank-only name counts as empty, and the duplicate check is case-sensitive, so
            // "ann" is allowed beside "Ann".
            Assert.Equal(ProfilePanelGui.CreateProfileResult.ErrorNameEmpty, profiles.CheckPlayerName(" "));
            Assert.Equal(ProfilePanelGui.CreateProfileResult.ErrorNameExist, profiles.CheckPlayerName("Ann"));
            Assert.Equal(ProfilePanelGui.CreateProfileResult.Ok, profiles.CheckPlayerName("ann"));

            // With Ann, Bob and Cid there are three profiles, and creating another is disabled;
            // each new profile becomes current.
            profiles.Create("Bob");
            profiles.Create("Cid");
            Assert.False(profiles.EnableCreate());
            Assert.Equal("Cid", profiles.CurrentProfile.PlayerName);
            // Removing slot 0 (Ann) keeps Cid current and frees the slot again. Dan then fills
            // slot 0 and becomes current, so CurrentProfileIndex is 0; removing that current
            // profile leaves no profile current.
            profiles.Remove(new Index1<ProfileSet>(0));
            Assert.True(profiles.EnableCreate());
            Assert.Equal("Cid", profiles.CurrentProfile.PlayerName);
            profiles.Create("Dan");
            Assert.Equal(0, Data(host).SettingsManager.CurrentProfileIndex.Value);
            profiles.Remove(new Index1<ProfileSet>(0));
            Assert.Null(profiles.CurrentProfile);
        }

        [Fact]
        public void MoneyAndProgressRules()
        {
            var host = StartWithProfile("Ann");
            var profiles = Data(host).ProfileManager;
            // Ann starts with 0 money, so nothing can be bought or upgraded. At 300 an item
            // becomes affordable, but a bonus upgrade needs 500.
            Assert.False(profiles.ExistItemCanBuy() || profiles.ExistBonusToUpgrade());
            profiles.CurrentProfile.Money = 300;
            Assert.True(profiles.ExistItemCanBuy());
            Assert.False(profiles.ExistBonusToUpgrade());
            profiles.CurrentProfile.Money = 500;
            Assert.True(profiles.ExistBonusToUpgrade());

            profiles.CurrentProfile.Money = 0;
            profiles.CurrentProfile.CompletedLevelList.Add(1);
            // Level 1 is already done, so completing all pays only for the other two levels, 150 +
            // 290 = 440. The second call pays nothing and adds no duplicate ids.
            profiles.CheatCompleteAll();
            profiles.CheatCompleteAll();
            Assert.Equal(150 + 290, profiles.CurrentProfile.Money);
            Assert.Equal(new[] { 0, 1, 2 }, profiles.CurrentProfile.CompletedLevelList.OrderBy(i => i));
            // Reset keeps the player name but clears the money, the gameplay mode and the
            // completed levels.
            profiles.Reset();
            Assert.Equal(("Ann", 0, GameplayMode.Undef), (profiles.CurrentProfile.PlayerName, profiles.CurrentProfile.Money, profiles.CurrentProfile.GameplayMode));
            Assert.Empty(profiles.CurrentProfile.CompletedLevelList);
        }

        /// <summary>
        /// The level menu opens on the lowest level not yet completed, whatever the list's order:
        /// with 0 and 2 done that is level 1. When all three are done it opens the last level, 2.
        /// </summary>
        [Theory]
        [InlineData(new[] { 0, 2 }, "LevelMenu 1")]
        [InlineData(new[] { 2, 1, 0 }, "LevelMenu 2")]
        public void PlayOpensTheFirstLevelNotCompleted(int[] completed, string screen)
        {
            var host = StartWithProfile("Ann");
            // Setting the mode beforehand makes Play skip the difficulty and theme panels.
            Data(host).ProfileManager.SetGameplayMode(GameplayMode.Normal);
            Data(host).ProfileManager.CurrentProfile.CompletedLevelList.AddRange(completed);
            Assert.Contains("state: " + screen, Show(host, "click MainPanelGui/PlayButton"));
        }

        [Fact]
        public void DarkThemeStartsFromTheConstant()
        {
            // Starting with no commands is enough to reach the loaded DataBase.
            var dataBase = Data(Start()).Data.DataBase;
            // A new LateSettingsManager takes DarkTheme from the DarkFonByDefault constant. The
            // shipped value reads false, and after the constant's Value is set to "1", the next
            // manager starts dark.
            Assert.False(new LateSettingsManager(dataBase).DarkTheme.Value);
            dataBase.GetGlobalConstant(GlobalConstantType.DarkFonByDefault).Value = "1";
            Assert.True(new LateSettingsManager(dataBase).DarkTheme.Value);
        }
}
}
