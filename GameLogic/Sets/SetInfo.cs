/*
 * Defines the set tag types and SetInfo, which fixes a set's size and enumerates its indices 0 to
 * Count-1. SetInfoHelper gives the sizes used by the game: three profile slots, four crystals and
 * four dots.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    public class ProfileSet
    {
    }

    public class CrystalSet
    {
    }

    public class DotSet
    {
    }

    /// <summary>
    /// Member order gives each slot its number, and crystal sprite paths use the member name for
    /// that number, so reordering changes which sprite a number loads.
    /// </summary>
    public enum PaletteSlot
    {
        PaletteLev013,
        PaletteLev040,
        PaletteLev083,
        PaletteLev157,
        PaletteLev184,
        PaletteLev196,
        PaletteLev222,
        PaletteLev235,
        PaletteLev275
    }

    public class SetInfo<TSet> : IEnumerable<Index1<TSet>>
    {
        public readonly int Count;

        public SetInfo(int count)
        {
            Count = count;
        }

        public IEnumerator<Index1<TSet>> GetEnumerator()
        {
            // Enumeration is lazy and starts again from 0 on each walk; a count of 0 yields
            // nothing.
            return Enumerable.Range(0, Count).Select(i => new Index1<TSet>(i)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class SetInfoHelper
    {
        public static readonly SetInfo<ProfileSet> ProfileSet = new SetInfo<ProfileSet>(3);
        public static readonly SetInfo<CrystalSet> CrystalSet = new SetInfo<CrystalSet>(4);
        public static readonly SetInfo<DotSet> DotSet = new SetInfo<DotSet>(4);
    }
}
