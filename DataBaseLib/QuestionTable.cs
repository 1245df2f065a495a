/*
 * Holds a question as a localized-text key plus an ordered list of answer keys, filled from a
 * MiniJSON dictionary; the getters turn those keys into text through DataBase.GetLocalizedText.
 */
using System.Collections.Generic;
using MiniJSON;

namespace DataBaseLib
{
    public class QuestionTable : DataBaseTable
    {
        public int QuestionLocalized;
        public List<int> AnswerLocalizedList;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref QuestionLocalized,   "QuestionLocalized",    MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref AnswerLocalizedList, "AnswerLocalizedList",  MiniJsonHelper.ConvertList(MiniJsonHelper.ConvertInt));
        }

        public string GetQuestion()
        {
            return DataBase.GetLocalizedText(QuestionLocalized);
        }

        /// <summary>
        /// An index outside 0 to Count - 1 makes the list indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetAnswer(int index)
        {
            return DataBase.GetLocalizedText(AnswerLocalizedList[index]);
        }
    }
}
