/*
 * Builds and holds everything the states share (config, settings, database, profiles, cheats and
 * the asset, cursor, resource and platform helpers) and serves localized text. Construction order
 * matters: the config gives SettingsManager its language list, LoadLocalization reads the language
 * id from SettingsManager, and ProfileManager needs both the settings and the loaded database.
 */
using System.Linq;
using Assets.Scripts.AssetBundles;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// Groups the database with LateSettingsManager, which reads its default theme from that
    /// database.
    /// </summary>
    public class Data
    {
        public readonly DataBase DataBase;
        public readonly LateSettingsManager LateSettingsManager;

        public Data(DataBase dataBase)
        {
            DataBase = dataBase;
            LateSettingsManager = new LateSettingsManager(dataBase);
        }
    }

    public class StateMachineData : ILocalizer
    {
        public readonly IResourceLoader StreamingAssetsLoader;
        public readonly ApplicationConfig ApplicationConfig;
        public readonly SettingsManager SettingsManager;
        public readonly Data Data;
        public readonly ProfileManager ProfileManager;
        public readonly CursorManager CursorManager = new CursorManager();
        public readonly AssetBundleManager AssetBundleManager = new AssetBundleManager();
        public readonly ResourceReferenceManager ResourceReferenceManager = new ResourceReferenceManager();
        public readonly PlatformController PlatformController = new PlatformController();
        public readonly CheatManager CheatManager;

        public StateMachineData(IResourceLoader streamingAssetsLoader)
        {
            StreamingAssetsLoader = streamingAssetsLoader;
            // The parsed config fixes the languages, the more-games URLs and the cheat level for
            // the run.
            ApplicationConfig = new ApplicationConfig(new Config(streamingAssetsLoader.ReadAllText("config.txt")));
            SettingsManager = new SettingsManager(ApplicationConfig);
            Data = new Data(LocalizationHelper.LoadDataBase("DataBase/", streamingAssetsLoader));
            LoadLocalization();
            ProfileManager = new ProfileManager(SettingsManager, Data.DataBase);
            CheatManager = new CheatManager(ApplicationConfig);
            // The instance is not stored in a field here; it stays reachable through
            // SoundManager.Instance, which its constructor sets.
            new SoundManager(SettingsManager);
        }

        public void LoadLocalization()
        {
            // The language folder is Localization/ plus the language id, under streaming assets.
            var languageLoader = new SystemResourceLoader(Application.streamingAssetsPath + "/Localization/" + SettingsManager.LanguageId.Value + "/");
            var loader = new AlternativeResourceLoader(languageLoader, StreamingAssetsLoader);
            // Only the localized text table is taken from the freshly loaded database and put into
            // the existing one, so the other tables and every reference to Data.DataBase stay as
            // they were.
            Data.DataBase.LocalizedTextTable = new DataBase("DataBase/", loader, false).LocalizedTextTable;
        }

        public string GetLocalizedText(LocalizedTextType type)
        {
            return Data.DataBase.GetLocalizedText(type);
        }

        public string GetLocalizedNumber(int number)
        {
            return Data.DataBase.GetLocalizedNumber(number);
        }

        public void SyncAchievement()
        {
            var profile = ProfileManager.CurrentProfile;
            if (profile == null)
                return;

            foreach (var achievement in Data.DataBase.AchievementTable.Values)
            {
                // Granted when every level number listed for the achievement, parsed from text, is
                // in the completed list. An empty list grants it at once, and a non-numeric entry
                // makes int.Parse throw.
                if (achievement.LevelNumber.All(level => profile.CompletedLevelList.Contains(int.Parse(level))))
                    PlatformController.SetAchievement(achievement.Name);
            }
        }
    }
}
