/*
 * Chooses the level that the level menu should open on for the current profile and asks the state
 * machine to switch to it.
 */
using System.Linq;

namespace GameLogic
{
    public static class GameplayHelper
    {
        public static readonly Index1<PaletteSlot> SettingsPaletIndex = new Index1<PaletteSlot>((int) PaletteSlot.PaletteLev013);

        public static void SetLevelMenuState(IStateMachine stateMachine, ProfileManager profileManager)
        {
            // The indices are sorted ascending; an empty level table makes Last throw.
            var levelIndexList = profileManager.DataBase.LevelTable.Values.Select(level => level.Index).OrderBy(index => index).ToList();
            // Picks the lowest index not yet completed, or the highest when all are done. E.g.
            // with levels 1,2,3 and 1,2 completed this gives 3; with all completed it also gives
            // 3.
            var levelIndex = levelIndexList.Where(index => !profileManager.CurrentProfile.CompletedLevelList.Contains(index))
                .DefaultIfEmpty(levelIndexList.Last()).First();
            stateMachine.SetLevelMenuState(levelIndex);
        }
    }
}
