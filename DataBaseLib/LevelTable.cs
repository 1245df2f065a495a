/*
 * Describes one level: caption and description keys, an index, a puzzle id, an ordered list of
 * question ids and three money amounts, all filled from a MiniJSON dictionary. The getters resolve
 * those ids through DataBase at call time, so they depend on the puzzle, question and
 * localized-text lookups holding them.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace DataBaseLib
{
    public class LevelTable : DataBaseTable
    {
        public int        CaptionLocalized;
        public int        DescriptionLocalization;
        public int        Index;
        public int        PuzzleTableId;
        /// <summary>
        /// Ids into DataBase.QuestionTable, resolved in this order by GetQuestionTableList.
        /// </summary>
        public List<int>  QuestionTableIdList;
        public int        MoneyMain;
        public int        MoneyBonus;
        public int        MoneyPuzzle;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref CaptionLocalized,          "CaptionLocalized",          MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref DescriptionLocalization,   "DescriptionLocalization",   MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Index,                     "Index",                     MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref PuzzleTableId,             "PuzzleTableId",             MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref QuestionTableIdList,       "QuestionTableIdList",       MiniJsonHelper.ConvertList(MiniJsonHelper.ConvertInt));
            MiniJsonHelper.Deserialize(dict, ref MoneyMain,                 "MoneyMain",                 MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref MoneyBonus,                "MoneyBonus",                MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref MoneyPuzzle,               "MoneyPuzzle",               MiniJsonHelper.ConvertInt);
        }

        public string GetCaption()
        {
            return DataBase.GetLocalizedText(CaptionLocalized);
        }

        public string GetDescription()
        {
            return DataBase.GetLocalizedText(DescriptionLocalization);
        }

        public PuzzleTable GetPuzzleTable()
        {
            // Looks the puzzle up by id on every call; nothing is cached.
            return DataBase.PuzzleTable[PuzzleTableId];
        }

        public IEnumerable<QuestionTable> GetQuestionTableList()
        {
            // Select is lazy: each question is looked up only when the sequence is enumerated, and
            // again on every enumeration; a null list throws ArgumentNullException at once, here.
            return QuestionTableIdList.Select(questionId => DataBase.QuestionTable[questionId]);
        }
    }
}
