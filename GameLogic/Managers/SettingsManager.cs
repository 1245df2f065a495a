/*
 * Holds mutable settings in shared Ref cells (volumes, language, purchase flag, theme) together
 * with the profile slots and the current profile, crystal and dot indices. LateSettingsManager
 * takes its dark-theme default from the database, so it can only be built once the database is
 * loaded, which happens after SettingsManager is built.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    // Settings live for the run: nothing in the game saves them.
    public class SettingsManager
    {
        public readonly Ref<float> SoundVolume = new Ref<float>(1);
        public readonly Ref<float> MusicVolume = new Ref<float>(1);
        public readonly Ref<string> LanguageId;
        public readonly Ref<bool> PurchaseUnlockAllLevels = new Ref<bool>(false);
        /// <summary>
        /// Sized by SetInfoHelper.ProfileSet, which gives three slots.
        /// </summary>
        public readonly Array1<ProfileSet, ProfileRecord> ProfileRecord = new Array1<ProfileSet, ProfileRecord>(SetInfoHelper.ProfileSet);
        /// <summary>
        /// A struct default, so it starts at slot 0.
        /// </summary>
        public Index1<ProfileSet> CurrentProfileIndex;
        public Index1<CrystalSet> CurrentCrystalIndex;
        public Index1<DotSet> CurrentDotIndex;

        public SettingsManager(ApplicationConfig applicationConfig)
        {
            // The first configured language is the starting language; an empty language list makes
            // this index throw.
            LanguageId = new Ref<string>(applicationConfig.UsedLanguageList[0]);
            // Puts an empty record in every slot, so lookups find a record with no profile rather
            // than null.
            ResetAllProfile();
        }

        public void ResetAllProfile()
        {
            foreach (var index in ProfileRecord.TraverseIndex())
                ProfileRecord[index] = new ProfileRecord();
        }
    }

    public class LateSettingsManager
    {
        public readonly Ref<bool> DarkTheme;

        public LateSettingsManager(DataBase dataBase)
        {
            DarkTheme = new Ref<bool>(dataBase.GetGlobalConstant(GlobalConstantType.DarkFonByDefault).GetBool());
        }
    }
}
