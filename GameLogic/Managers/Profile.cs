/*
 * Describes one player's data (name, gameplay mode, money and completed level indices) and a slot
 * record in which a null Profile marks a free slot.
 */
using System.Collections.Generic;

namespace GameLogic
{
    public enum GameplayMode
    {
        Undef,
        Normal,
        Hard
    }

    public class Profile
    {
        public readonly string PlayerName;
        public GameplayMode GameplayMode;
        public int Money;
        public readonly List<int> CompletedLevelList = new List<int>();

        public Profile(string playerName)
        {
            PlayerName = playerName;
        }
    }

    public class ProfileRecord
    {
        public Profile Profile;

        public bool IsDef()
        {
            // IsDef and IsUndef are exact opposites, both decided only by whether Profile is null.
            return Profile != null;
        }

        public bool IsUndef()
        {
            return Profile == null;
        }
    }
}
