/*
 * Holds one localized text entry in two shapes: a LocalizedTextType with a per-language Text
 * dictionary, and the RuText and TranslateText strings. DeserializeVirt fills both shapes from
 * MiniJSON, while Read and Write carry only the two strings through the flat dictionary used for
 * XML.
 */
using System.Collections.Generic;
using MiniJSON;

namespace DataBaseLib
{
    public class LocalizedTextTable : DataBaseTable, IXmlReaderWriter
    {
        private const string RuTextParam        = "RuText";
        private const string TranslateTextParam = "TranslateText";

        public LocalizedTextType LocalizedTextType;
        public Dictionary<Language, string> Text;

        public string RuText;
        public string TranslateText;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict,  ref LocalizedTextType,
                                              "LocalizedTextType",
                                              MiniJsonHelper.ConvertEnum<LocalizedTextType>(i => (LocalizedTextType) i));

            // Keys are converted to Language through ConvertEnum, and values through
            // ConvertString.
            MiniJsonHelper.Deserialize(dict,  ref Text,
                                              "Text",
                                              MiniJsonHelper.ConvertDictionary(MiniJsonHelper.ConvertEnum<Language>(i => (Language)i),
                                                                               MiniJsonHelper.ConvertString));

            MiniJsonHelper.Deserialize(dict, ref RuText, RuTextParam, MiniJsonHelper.ConvertString);
            MiniJsonHelper.Deserialize(dict, ref TranslateText, TranslateTextParam, MiniJsonHelper.ConvertString);
        }

        /// <summary>
        /// Returns only TranslateText; a null one yields the literal "(empty)", while an empty
        /// string comes back as it is.
        /// </summary>
        public string GetText()
        {
            if (TranslateText != null)
            {
                return TranslateText;
            }
            return "(empty)";
        }

        public void Read(Dictionary<string, string> dict)
        {
            // LocalizedTextType and Text are left untouched here, so after Read they keep their
            // JSON values.
            ReadBase(dict);
            RuText = dict[RuTextParam];
            TranslateText = dict[TranslateTextParam];
        }

        public void Write(Dictionary<string, string> dict)
        {
            WriteBase(dict);
            dict.Add(RuTextParam, RuText);
            dict.Add(TranslateTextParam, TranslateText);

        }
    }
}
