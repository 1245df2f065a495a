/*
 * Describes one achievement row. DeserializeVirt fills every field from a parsed JSON object after
 * the base class has read Id and Name, while Read and Write exchange only Id, Name,
 * GameObjectName, Index and ShiftY through a string-to-string dictionary. Caption, condition and
 * result are stored as ids into the owning DataBase's text table and resolved on demand.
 * RequiredAchievementId points to another row of the same table, so the DataBase back-reference
 * must be set before these getters run.
 */
using System.Collections.Generic;
using MiniJSON;

namespace DataBaseLib
{
    public class AchievementTable : DataBaseTable, IXmlReaderWriter
    {
        /// <summary>
        /// Keys into DataBase.LocalizedTextTable; GetCaption, GetCondition and GetResult look them
        /// up and throw if a key is absent.
        /// </summary>
        public int CaptionLocalized;
        public int ConditionLocalized;
        public int ResultLocalized;

        public string GameObjectName;
        public int Index;

        public List<string> LevelNumber;

        public int RequiredAchievementId;

        public string ColliderGameObjectName;

        public int ShiftY;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref CaptionLocalized, "CaptionLocalized", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref ConditionLocalized, "ConditionLocalized", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref ResultLocalized, "ResultLocalized", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref GameObjectName, "GameObjectName", MiniJsonHelper.ConvertString);
            MiniJsonHelper.Deserialize(dict, ref Index, "Index", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref LevelNumber, "LevelNumber",
                MiniJsonHelper.ConvertList(MiniJsonHelper.ConvertString));
            MiniJsonHelper.Deserialize(dict, ref RequiredAchievementId, "RequiredAchievementId",
                MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref ColliderGameObjectName, "ColliderGameObjectName",
                MiniJsonHelper.ConvertString);
            MiniJsonHelper.Deserialize(dict, ref ShiftY, ShiftYParam, MiniJsonHelper.ConvertInt);
        }

        public string GetCaption()
        {
            return DataBase.GetLocalizedText(CaptionLocalized);
        }

        public string GetCondition()
        {
            return DataBase.GetLocalizedText(ConditionLocalized);
        }

        public string GetResult()
        {
            return DataBase.GetLocalizedText(ResultLocalized);
        }

        /// <summary>
        /// An id of 0 means there is no prerequisite and gives null. Any other id is used as a key
        /// into DataBase.AchievementTable, which throws if no row has that key.
        /// </summary>
        public AchievementTable GetRequiredAchievement()
        {
            if (RequiredAchievementId == 0)
                return null;

            return DataBase.AchievementTable[RequiredAchievementId];
        }

        private string GameObjectNameParam = "GameObjectName";
        private string IndexParam = "Index";
        private string ShiftYParam = "ShiftY";

        public void Read(Dictionary<string, string> dict)
        {
            ReadBase(dict);

            GameObjectName = dict[GameObjectNameParam];
            Index = int.Parse(dict[IndexParam]);
            ShiftY = int.Parse(dict[ShiftYParam]);
        }

        /// <summary>
        /// Dictionary.Add throws if dict already holds any of these keys.
        /// </summary>
        public void Write(Dictionary<string, string> dict)
        {
            WriteBase(dict);

            dict.Add(GameObjectNameParam, GameObjectName);
            dict.Add(IndexParam, Index.ToString());
            dict.Add(ShiftYParam, ShiftY.ToString());
        }
    }
}
