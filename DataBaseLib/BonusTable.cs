/*
 * Holds one bonus row. After the base class reads Id and Name, DeserializeVirt fills the bonus
 * type plus a price and sprite name for each of the L2 and L3 variants, and DataBase.GetBonus
 * finds a row by its Type.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace DataBaseLib
{
    public class BonusTable : DataBaseTable
    {
        public BonusType Type;
        public int PriceL2;
        public string SpriteL2;
        public int PriceL3;
        public string SpriteL3;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref Type, "Type", MiniJsonHelper.ConvertEnum<BonusType>(i => (BonusType) i));
            MiniJsonHelper.Deserialize(dict, ref PriceL2, "PriceL2", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref SpriteL2, "SpriteL2", MiniJsonHelper.ConvertString);
            MiniJsonHelper.Deserialize(dict, ref PriceL3, "PriceL3", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref SpriteL3, "SpriteL3", MiniJsonHelper.ConvertString);
        }
    }
}
