/*
 * Holds one puzzle row: the puzzle type, a row count, a column count and three further counts.
 * DeserializeVirt fills them from a parsed JSON object after the base class reads Id and Name.
 * Read and Write move the same fields through a string-to-string dictionary and store PuzzleType
 * as its integer value.
 */
using System.Collections.Generic;
using MiniJSON;

namespace DataBaseLib
{
    public class PuzzleTable : DataBaseTable, IXmlReaderWriter
    {
        public PuzzleType PuzzleType;
        public int Row;
        public int Column;
        public int Puzzle2ImageCount;
        public int Puzzle2MatchCount;
        public int Puzzle4HoleCount;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref PuzzleType, PuzzleTypeParam,
                MiniJsonHelper.ConvertEnum<PuzzleType>(i => (PuzzleType) i));
            MiniJsonHelper.Deserialize(dict, ref Row, RowParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Column, ColumnParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Puzzle2ImageCount, Puzzle2ImageCountParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Puzzle2MatchCount, Puzzle2MatchCountParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Puzzle4HoleCount, Puzzle4HoleCountParam, MiniJsonHelper.ConvertInt);
        }

        /// <summary>
        /// These are instance field initializers, so the key names are set before DeserializeVirt
        /// or Read runs, and both formats use the same keys.
        /// </summary>
        private string PuzzleTypeParam = "PuzzleType";
        private string RowParam = "Row";
        private string ColumnParam = "Column";
        private string Puzzle2ImageCountParam = "Puzzle2ImageCount";
        private string Puzzle2MatchCountParam = "Puzzle2MatchCount";
        private string Puzzle4HoleCountParam = "Puzzle4HoleCount";

        /// <summary>
        /// Every key must be present: a missing key throws KeyNotFoundException, and a non-integer
        /// value throws FormatException. The type is cast from its number without a range check, so
        /// "7" becomes (PuzzleType)7 even if no such member exists.
        /// </summary>
        public void Read(Dictionary<string, string> dict)
        {
            ReadBase(dict);

            PuzzleType = (PuzzleType) int.Parse(dict[PuzzleTypeParam]);
            Row = int.Parse(dict[RowParam]);
            Column = int.Parse(dict[ColumnParam]);
            Puzzle2ImageCount = int.Parse(dict[Puzzle2ImageCountParam]);
            Puzzle2MatchCount = int.Parse(dict[Puzzle2MatchCountParam]);
            Puzzle4HoleCount = int.Parse(dict[Puzzle4HoleCountParam]);
        }

        /// <summary>
        /// Add throws if a key is already in dict, so the dictionary passed in must not hold these
        /// keys.
        /// </summary>
        public void Write(Dictionary<string, string> dict)
        {
            WriteBase(dict);

            dict.Add(PuzzleTypeParam, ((int) PuzzleType).ToString());
            dict.Add(RowParam, Row.ToString());
            dict.Add(ColumnParam, Column.ToString());
            dict.Add(Puzzle2ImageCountParam, Puzzle2ImageCount.ToString());
            dict.Add(Puzzle2MatchCountParam, Puzzle2MatchCount.ToString());
            dict.Add(Puzzle4HoleCountParam, Puzzle4HoleCount.ToString());
        }
    }
}
