/*
 * Manages the fixed set of profile slots held by SettingsManager. The current profile is the slot
 * at SettingsManager.CurrentProfileIndex, creation fills the first free slot and makes it current,
 * and removal empties a slot. It also answers shop questions against the database and offers cheat
 * and reset operations on the current profile.
 */
using System.Linq;
using DataBaseLib;

namespace GameLogic
{
    public class ProfileManager
    {
        public readonly DataBase DataBase;
        private readonly SettingsManager SettingsManager;

        public ProfileManager(SettingsManager settingsManager, DataBase dataBase)
        {
            SettingsManager = settingsManager;
            DataBase = dataBase;
        }

        public Array1<ProfileSet, ProfileRecord> ProfileRecord
        {
            get { return SettingsManager.ProfileRecord; }
        }

        public ProfileRecord CurrentProfileRecord
        {
            // CurrentProfile is null when this slot is empty; SetGameplayMode and the two Exist
            // checks dereference it directly and need a profile here.
            get { return ProfileRecord[SettingsManager.CurrentProfileIndex]; }
        }

        public Profile CurrentProfile
        {
            get { return CurrentProfileRecord.Profile; }
        }

        public bool EnableCreate()
        {
            return ProfileRecord.Any(record => record.IsUndef());
        }

        public ProfilePanelGui.CreateProfileResult CheckPlayerName(string playerName)
        {
            // Null, empty and whitespace-only names all count as empty.
            if (string.IsNullOrWhiteSpace(playerName))
                return ProfilePanelGui.CreateProfileResult.ErrorNameEmpty;

            // The string comparison is ordinal and case-sensitive, so abc and ABC can both exist.
            if (ProfileRecord.Any(record => record.IsDef() && record.Profile.PlayerName == playerName))
                return ProfilePanelGui.CreateProfileResult.ErrorNameExist;

            return ProfilePanelGui.CreateProfileResult.Ok;
        }

        public void Create(string playerName)
        {
            // Requires EnableCreate to be true; with every slot taken, First throws
            // InvalidOperationException. Callers check the name with CheckPlayerName beforehand.
            var index = ProfileRecord.TraverseIndex().First(i => ProfileRecord[i].IsUndef());
            ProfileRecord[index].Profile = new Profile(playerName);
            SettingsManager.CurrentProfileIndex = index;
        }

        public void Remove(Index1<ProfileSet> index)
        {
            // Removing the current slot leaves CurrentProfileIndex on it, so CurrentProfile
            // becomes null.
            ProfileRecord[index].Profile = null;
        }

        public void SetGameplayMode(GameplayMode gameplayMode)
        {
            CurrentProfile.GameplayMode = gameplayMode;
        }

        public bool ExistItemCanBuy()
        {
            // True when any item's price is within the current money, e.g. money 100 and an item
            // priced 100 gives true.
            return DataBase.ItemTable.Values.Any(item => item.Price <= CurrentProfile.Money);
        }

        public bool ExistBonusToUpgrade()
        {
            // Only the PriceL2 price is compared.
            return DataBase.BonusTable.Values.Any(bonus => bonus.PriceL2 <= CurrentProfile.Money);
        }

        public void CheatCompleteAll()
        {
            if (CurrentProfile == null)
                return;
            // Completed levels are skipped, so their money is not paid twice. Each newly completed
            // level adds its three money amounts, e.g. 10+5+3 adds 18.
            foreach (var level in DataBase.LevelTable.Values.Where(level => !CurrentProfile.CompletedLevelList.Contains(level.Index)))
            {
                CurrentProfile.CompletedLevelList.Add(level.Index);
                CurrentProfile.Money += level.MoneyMain + level.MoneyBonus + level.MoneyPuzzle;
            }
        }

        public void Reset()
        {
            if (CurrentProfile != null)
                CurrentProfileRecord.Profile = new Profile(CurrentProfile.PlayerName);
        }
    }
}
