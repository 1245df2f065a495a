/*
 * Holds one constant as a raw string plus its type. DeserializeVirt fills it from a MiniJSON
 * dictionary, Read fills it from a flat string dictionary, and Write writes it back; each getter
 * parses that string again on every call.
 */
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

namespace DataBaseLib
{
    public class GlobalConstantTable : DataBaseTable, IXmlReaderWriter
    {
        private const string TypeParam  = "Type";
        private const string ValueParam = "Value";

        public GlobalConstantType Type;
        public string             Value;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref Type, TypeParam, MiniJsonHelper.ConvertEnum<GlobalConstantType>(i => (GlobalConstantType) i));
            MiniJsonHelper.Deserialize(dict, ref Value, ValueParam, MiniJsonHelper.ConvertString);
        }

        public string GetString()
        {
            return Value;
        }

        public float GetFloat()
        {
            // Uses the invariant culture, so "1.5" reads as 1.5 on any locale.
            return float.Parse(Value, CultureInfo.InvariantCulture);
        }

        public int GetInt()
        {
            return int.Parse(Value, CultureInfo.InvariantCulture);
        }

        public bool GetBool()
        {
            // Any nonzero integer is true: "0" gives false, "2" gives true, and "true" throws
            // because it goes through int.Parse.
            return GetInt() != 0;
        }

        public void Read(Dictionary<string, string> dict)
        {
            ReadBase(dict);
            // Type travels as its integer, the same form Write emits.
            Type = (GlobalConstantType) int.Parse(dict[TypeParam]);
            Value = dict[ValueParam];
        }

        public void Write(Dictionary<string, string> dict)
        {
            WriteBase(dict);
            dict.Add(TypeParam, ((int) Type).ToString());
            dict.Add(ValueParam, Value);
        }
    }
}
