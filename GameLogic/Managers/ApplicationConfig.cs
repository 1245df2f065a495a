/*
 * Reads the language list, the more-games URLs and the cheat level from a parsed config. Missing
 * keys fall back to empty lists and to level 0. CheatManager turns the level into two flags.
 */
using System.Collections.Generic;
using Utils;

namespace GameLogic
{
    public class ApplicationConfig
    {
        public readonly List<string> UsedLanguageList;
        public readonly List<string> MoreGamesUrlList;
        public readonly int Cheat;

        public ApplicationConfig(Config config)
        {
            UsedLanguageList = config.Dictionary.GetValue("language", new List<string>());
            MoreGamesUrlList = config.Dictionary.GetValue("more_games", new List<string>());
            // Only the first value under cheat is parsed, and a non-numeric value makes int.Parse
            // throw.
            Cheat = int.Parse(config.Dictionary.GetValue("cheat", new List<string> { "0" })[0]);
        }
    }

    public class CheatManager
    {
        public readonly bool CheatEnabled;
        public readonly bool SuperCheatEnabled;

        public CheatManager(ApplicationConfig applicationConfig)
        {
            // The levels nest: 2 or more sets both flags, 1 sets only CheatEnabled, and 0 or below
            // sets neither.
            CheatEnabled = applicationConfig.Cheat >= 1;
            SuperCheatEnabled = applicationConfig.Cheat >= 2;
        }
    }
}
