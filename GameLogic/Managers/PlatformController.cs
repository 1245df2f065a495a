// Stand-in for the platform's achievement and stats service, which is not rebuilt here:
// achievements are recorded for the run and stats are stored nowhere.
using System.Collections.Generic;

namespace GameLogic
{
    public class PlatformController
    {
        public readonly List<string> AchievementList = new List<string>();

        public void SetAchievement(string name)
        {
            // Each name is kept once; repeated calls are ignored.
            if (!AchievementList.Contains(name))
                AchievementList.Add(name);
        }

        public void StoreStats()
        {
        }
    }
}
