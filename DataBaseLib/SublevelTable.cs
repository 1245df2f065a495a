/*
 * Holds a sublevel's Index, Money and Coin, each read as an integer from a MiniJSON dictionary;
 * unlike ItemTable, it has no Read or Write for the XML path.
 */
using System.Collections.Generic;
using MiniJSON;

namespace DataBaseLib
{
    public class SublevelTable : DataBaseTable
    {
        public int Index;
        public int Money;
        public int Coin;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref Index, "Index", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Money, "Money", MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Coin,  "Coin",  MiniJsonHelper.ConvertInt);
        }
    }
}
