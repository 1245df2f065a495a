/*
 * Loads game data tables from JSON text files and localized text from XML, and serves lookups over
 * them. An IResourceLoader supplies file contents, and AlternativeResourceLoader chains two
 * loaders so that reads fall back from the first to the second. DataBase.Load reads one file per
 * row type and has MiniJsonHelper build a dictionary with int keys, with each row filling itself
 * through DataBaseTable.Deserialize; it then gives every row a reference back to the DataBase.
 * LocalizationHelper builds a DataBase, swaps in texts from localization.xml when that file is
 * present, and round-trips text records through XML. It tracks a Status on each record so that
 * changed records can be exported and reimported as changesets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using Utils;

namespace DataBaseLib
{
    /// <summary>
    /// Combines two loaders: reads and existence checks prefer the first loader and fall back to
    /// the second, while writes go only to the first.
    /// </summary>
    public class AlternativeResourceLoader : IResourceLoader
    {
        private readonly IResourceLoader FirstResourceLoader;
        private readonly IResourceLoader SecondResourceLoader;

        public AlternativeResourceLoader(IResourceLoader firstResourceLoader, IResourceLoader secondResourceLoader)
        {
            FirstResourceLoader = firstResourceLoader;
            SecondResourceLoader = secondResourceLoader;
        }

        public bool Exists(string path)
        {
            return FirstResourceLoader.Exists(path) || SecondResourceLoader.Exists(path);
        }

        public string ReadAllText(string path)
        {
            // Because Exists is checked first, a file present in both loaders is always read from
            // the first. When neither loader has it, the second loader's own missing-file
            // behaviour applies.
            if (FirstResourceLoader.Exists(path))
                return FirstResourceLoader.ReadAllText(path);

            return SecondResourceLoader.ReadAllText(path);
        }
        
        public byte[] ReadAllBytes(string file)
        {
            if (FirstResourceLoader.Exists(file))
                return FirstResourceLoader.ReadAllBytes(file);

            return SecondResourceLoader.ReadAllBytes(file);
        }
        
        public void WriteAllText(string path, string contents)
        {
            FirstResourceLoader.WriteAllText(path, contents);
        }
    }

    /// <summary>
    /// Holds every loaded table as a dictionary with int keys and resolves localized texts,
    /// constants, levels and bonuses against them. It also formats numbers with the splitter chosen
    /// through SetNumberSplitterType.
    /// </summary>
    public class DataBase : ILocalizer
    {
        private readonly string Path;
        private readonly IResourceLoader ResourceLoader;

        public Dictionary<int, LocalizedTextTable> LocalizedTextTable;
        public Dictionary<int, LevelTable> LevelTable;
        public Dictionary<int, GlobalConstantTable> GlobalConstantTable;
        public Dictionary<int, PuzzleTable> PuzzleTable;
        public Dictionary<int, QuestionTable> QuestionTable;
        public Dictionary<int, ItemTable> ItemTable;
        public Dictionary<int, AchievementTable> AchievementTable;
        public Dictionary<int, BonusTable> BonusTable;
        public Dictionary<int, SublevelTable> SublevelTable;

        private NumberSplitterType NumberSplitterType;

        /// <summary>
        /// Only the text table is loaded here. The other tables stay null until LoadOther runs,
        /// which happens at once when loadAllTables is true; lookups such as GetLevel need that to
        /// have happened.
        /// </summary>
        public DataBase(string path, IResourceLoader resourceLoader, bool loadAllTables)
        {
            Path = path;
            ResourceLoader = resourceLoader;

            LocalizedTextTable = Load<LocalizedTextTable>();

            if (loadAllTables)
                LoadOther(path, resourceLoader);
        }

        public void SetNumberSplitterType(NumberSplitterType numberSplitterType)
        {
            NumberSplitterType = numberSplitterType;
        }

        public void LoadOther(string path, IResourceLoader resourceLoader)
        {
            // Each table comes from its own file. An exception from one file propagates and leaves
            // the later tables unloaded.
            LevelTable = Load<LevelTable>();
            GlobalConstantTable = Load<GlobalConstantTable>();
            PuzzleTable = Load<PuzzleTable>();
            QuestionTable = Load<QuestionTable>();
            ItemTable = Load<ItemTable>();
            AchievementTable = Load<AchievementTable>();
            BonusTable = Load<BonusTable>();
            SublevelTable = Load<SublevelTable>();
        }

        /// <summary>
        /// Builds the file name from the base path and the row type name: with a Path of "Data/"
        /// and T = LevelTable, it reads "Data/LevelTable.txt". The text is parsed by
        /// Json.Deserialize and converted to rows through ConvertType&lt;T&gt;.
        /// </summary>
        private Dictionary<int, T> Load<T>() where T : DataBaseTable, new()
        {
            string jsonText = ResourceLoader.ReadAllText(Path + typeof (T).Name + ".txt");
            Dictionary<int, T> dict = MiniJsonHelper.ConvertDictionary<T>(MiniJsonHelper.ConvertType<T>)(Json.Deserialize(jsonText));

            // Rows need this back-reference for lookups such as AchievementTable.GetCaption and
            // GetRequiredAchievement.
            foreach (var pair in dict)
                pair.Value.DataBase = this;

            return dict;
        }

        /// <summary>
        /// Searches rows by LocalizedTextType, not by key, so if several rows share a type, the
        /// first in the dictionary's enumeration order wins. A missing type gives a placeholder
        /// such as "(Text 5)" for value 5 instead of throwing, unlike the other lookups here.
        /// </summary>
        public string GetLocalizedText(LocalizedTextType type)
        {
            var localizedText = LocalizedTextTable.Values.FirstOrDefault(l => l.LocalizedTextType == type);
            if (localizedText == null)
                return string.Format("(Text {0})", (int) type);

            return localizedText.GetText();
        }

        /// <summary>
        /// Linear search by type. Unlike GetLocalizedText(LocalizedTextType), a missing entry
        /// throws.
        /// </summary>
        public GlobalConstantTable GetGlobalConstant(GlobalConstantType type)
        {
            var table = GlobalConstantTable.Values.FirstOrDefault(l => l.Type == type);

            if (table == null)
                throw new Exception(string.Format("Can not find global constant with type '{0}'", type));

            return table;
        }

        /// <summary>
        /// Matches the row's Index field, not the dictionary key, so level index 3 finds whichever
        /// row has Index 3, whatever its id.
        /// </summary>
        public LevelTable GetLevel(int levelIndex)
        {
            var table = LevelTable.Values.FirstOrDefault(l => l.Index == levelIndex);
            if (table == null)
                throw new Exception(string.Format("Can not find level with index '{0}'", levelIndex));

            return table;
        }

        public BonusTable GetBonus(BonusType bonusType)
        {
            var table = BonusTable.Values.FirstOrDefault(l => l.Type == bonusType);
            if (table == null)
                throw new Exception(string.Format("Can not find bonus with type '{0}'", bonusType));

            return table;
        }

        /// <summary>
        /// Replaces the whole text table with the records read from filePath and drops each
        /// record's Status. The loader passed in may differ from the one given to the constructor.
        /// </summary>
        public void LoadLocalizationFromXml(IResourceLoader resourceLoader, string filePath)
        {
            LocalizedTextTable =
                LocalizationHelper.LoadFromXml(resourceLoader, filePath, this)
                    .ToDictionary(r => r.Key, r => r.Value.LocalizedTextTable);
        }

        /// <summary>
        /// Looks up by dictionary key; for a table built from XML, this key is each text element's
        /// id attribute.
        /// </summary>
        public string GetLocalizedText(int localizedTextTableId)
        {
            if (!LocalizedTextTable.ContainsKey(localizedTextTableId))
                throw new Exception(string.Format("There is no text with localizedTextTableId = {0}", localizedTextTableId));

            return LocalizedTextTable[localizedTextTableId].GetText();
        }

        /// <summary>
        /// A NumberSplitterType value other than None, Dot or Space throws InvalidCastException.
        /// </summary>
        public string GetLocalizedNumber(int number)
        {
            switch (NumberSplitterType)
            {
                case NumberSplitterType.None:
                    return number.ToString();

                case NumberSplitterType.Dot:
                    return GetNumberWithSplitter(number, '.');

                case NumberSplitterType.Space:
                    return GetNumberWithSplitter(number, ' ');

                default:
                    throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Peels off three digits at a time from the right and prepends each group with the
        /// splitter. With 1234567 and '.', it takes triad 567 and then 234, leaving 1, so the
        /// result is "1" followed by ".", Digit3(234), ".", Digit3(567). Numbers below 1000,
        /// including every negative number, skip the loop and come back as plain digits.
        /// </summary>
        public string GetNumberWithSplitter(int number, char splitter)
        {
            string result = "";

            while (number >= 1000)
            {
                int triad = number % 1000;
                number = number / 1000;
                result = splitter + Helper.Digit3(triad) + result;
            }

            // The leftmost group, always below 1000 here, is written as is, without passing
            // through Digit3.
            result = number + result;

            return result;
        }
    }

    /// <summary>
    /// Base for every table row. Deserialize reads the shared Id and Name from a JSON object and
    /// then calls the subclass's DeserializeVirt for its own fields; WriteBase and ReadBase handle
    /// Id and Name the same way for a string dictionary.
    /// </summary>
    public abstract class DataBaseTable : IDeserializable
    {
        public const string IdParam = "Id";
        public const string NameParam = "Name";

        public int Id;
        public string Name;

        /// <summary>
        /// Set by DataBase.Load, or by LoadXmlRecord for text rows, after the row is built; null
        /// until then.
        /// </summary>
        public DataBase DataBase;

        public abstract void DeserializeVirt(Dictionary<string, object> dict);

        public void Deserialize(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref Id, IdParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize(dict, ref Name, NameParam, MiniJsonHelper.ConvertString);

            DeserializeVirt(dict);
        }

        /// <summary>
        /// Dictionary.Add throws if dict already holds Id or Name, so callers must pass a
        /// dictionary without those keys.
        /// </summary>
        protected void WriteBase(Dictionary<string, string> dict)
        {
            dict.Add(IdParam, Id.ToString());
            dict.Add(NameParam, Name);
        }

        /// <summary>
        /// Throws KeyNotFoundException if a key is missing and FormatException if Id is not an
        /// integer.
        /// </summary>
        public void ReadBase(Dictionary<string, string> dict)
        {
            Id = int.Parse(dict[IdParam]);
            Name = dict[NameParam];
        }
    }

    /// <summary>
    /// Links one Language value with its numeric database id, its XML element tag, a shorter config
    /// tag and its platform.
    /// </summary>
    public class LanguageRecord
    {
        public readonly Language Language;
        public readonly int DataBaseId;
        public readonly string XmlTag;
        public readonly string ConfigTag;
        public readonly PlatformType PlatformType;

        public LanguageRecord(Language language, int dataBaseId, string xmlTag, string configTag, PlatformType platformType)
        {
            Language = language;
            DataBaseId = dataBaseId;
            XmlTag = xmlTag;
            ConfigTag = configTag;
            PlatformType = platformType;
        }
    }

    /// <summary>
    /// Each language appears twice, once per platform, with distinct XML tags and database ids but
    /// a shared config tag; both Russian records, for example, use "ru".
    /// </summary>
    public class LanguageController
    {
        private List<LanguageRecord> LanguageRecordList;

        public LanguageController()
        {
            LanguageRecordList = new List<LanguageRecord>
            {
	            new LanguageRecord(Language.RuBigfish, 288, "ru_bigfish", "ru", PlatformType.Bigfish),
	            new LanguageRecord(Language.RuIos, 2338, "ru_ios", "ru", PlatformType.Ios),

	            new LanguageRecord(Language.EnBigfish, 289, "en_bigfish", "en", PlatformType.Bigfish),
	            new LanguageRecord(Language.EnIos, 2339, "en_ios", "en", PlatformType.Ios),

	            new LanguageRecord(Language.JpBigfish, 2348, "jp_bigfish", "jp", PlatformType.Bigfish),
	            new LanguageRecord(Language.JpIos, 2349, "jp_ios", "jp", PlatformType.Ios),

	            new LanguageRecord(Language.DeBigfish, 2360, "de_bigfish", "de", PlatformType.Bigfish),
	            new LanguageRecord(Language.DeIos, 2361, "de_ios", "de", PlatformType.Ios),

	            new LanguageRecord(Language.EsBigfish, 2362, "es_bigfish", "es", PlatformType.Bigfish),
	            new LanguageRecord(Language.EsIos, 2363, "es_ios", "es", PlatformType.Ios),

	            new LanguageRecord(Language.FrBigfish, 2364, "fr_bigfish", "fr", PlatformType.Bigfish),
	            new LanguageRecord(Language.FrIos, 2365, "fr_ios", "fr", PlatformType.Ios),

	            new LanguageRecord(Language.ItBigfish, 2366, "it_bigfish", "it", PlatformType.Bigfish),
	            new LanguageRecord(Language.ItIos, 2367, "it_ios", "it", PlatformType.Ios),

	            new LanguageRecord(Language.NlBigfish, 2368, "nl_bigfish", "nl", PlatformType.Bigfish),
	            new LanguageRecord(Language.NlIos, 2369, "nl_ios", "nl", PlatformType.Ios),

	            new LanguageRecord(Language.PtBrBigfish, 2370, "ptBr_bigfish", "ptBr", PlatformType.Bigfish),
	            new LanguageRecord(Language.PtBrIos, 2371, "ptBr_ios", "ptBr", PlatformType.Ios)
            };
        }

        /// <summary>
        /// Every lookup here uses First, so a value absent from the list throws
        /// InvalidOperationException rather than returning a default.
        /// </summary>
        public string LanguageToXmlTag(Language language)
        {
            return LanguageRecordList.First(record => record.Language == language).XmlTag;
        }

        public Language XmlTagToLanguage(string xmlTag)
        {
            return LanguageRecordList.First(record => record.XmlTag == xmlTag).Language;
        }

        public Language DataBaseIdToLanguage(int referenceId)
        {
            return LanguageRecordList.First(record => record.DataBaseId == referenceId).Language;
        }

        public int LanguageToDatBaseId(Language language)
        {
            return LanguageRecordList.First(record => record.Language == language).DataBaseId;
        }
    }

    /// <summary>
    /// Moves localized text between XML and a DataBase. A record's Status is NoChange when its
    /// element has no status attribute and the parsed value otherwise, and ImportChangeset sets it
    /// to Imported.
    /// </summary>
    public static class LocalizationHelper
    {
        private const string LocalizationTag = "localization";
        private const string IdAttribute = "id";
        private const string NameAttribute = "name";
        private const string TypeAttribute = "type";
        private const string StatusAttribute = "status";
        private const string TextAttribute = "text";
        private const string TextTag = "text";

        public enum Status
        {
            NoChange,
            New,
            Changed,
            Imported
        }

        /// <summary>
        /// Shared by the methods below to map between Language values and XML element names.
        /// </summary>
        public static LanguageController LanguageController = new LanguageController();

        /// <summary>
        /// Loads all tables; if the loader has "localization.xml", the JSON text table is then
        /// replaced by the XML records.
        /// </summary>
        public static DataBase LoadDataBase(string path, IResourceLoader resourceLoader)
        {
            DataBase dataBase = new DataBase(path, resourceLoader, true);

            if (resourceLoader.Exists("localization.xml"))
            {
                Dictionary<int, XmlRecord> xmlLocalizationDict = LocalizationHelper.LoadFromXml(resourceLoader, "localization.xml", dataBase);
                dataBase.LocalizedTextTable = xmlLocalizationDict.ToDictionary(r => r.Key, r => r.Value.LocalizedTextTable);
            }

            return dataBase;
        }

        public class XmlRecord
        {
            public Status Status;
            public LocalizedTextTable LocalizedTextTable;
        }

        /// <summary>
        /// Expects one or more localization elements whose child elements are text records. Each
        /// record is added under its id, and a repeated id throws from Dictionary.Add.
        /// </summary>
        public static Dictionary<int, XmlRecord> LoadFromXml(IResourceLoader resourceLoader, string filePath, DataBase dataBase)
        {
            Dictionary<int, XmlRecord> mainLocalizationDict = new Dictionary<int, XmlRecord>();

            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            xdoc.XmlResolver = null;
            xdoc.LoadXml(resourceLoader.ReadAllText(filePath));

            foreach (object textNodeList in xdoc.GetElementsByTagName(LocalizationTag))
            {
                foreach (object textNode in textNodeList as System.Xml.XmlElement)
                {
                    XmlRecord xmlRecord = LoadXmlRecord(textNode as System.Xml.XmlElement, dataBase);
                    mainLocalizationDict.Add(xmlRecord.LocalizedTextTable.Id, xmlRecord);
                }
            }

            return mainLocalizationDict;
        }

        /// <summary>
        /// Writes every record, indented, under a single localization root to filePath, using the
        /// file system directly rather than an IResourceLoader.
        /// </summary>
        public static void SaveToXml(this Dictionary<int, XmlRecord> localizationDict, string filePath)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement rootNode = doc.CreateElement(LocalizationTag);
            doc.AppendChild(rootNode);

            foreach (var item in localizationDict.Values)
            {
                CreateElem(doc, rootNode, item);
            }

            var settings = new System.Xml.XmlWriterSettings {Indent = true};
            using (var writer = System.Xml.XmlWriter.Create(filePath, settings))
                doc.Save(writer);
        }

        private static void CreateElem(System.Xml.XmlDocument doc, System.Xml.XmlNode rootNode, XmlRecord record)
        {
            LocalizedTextTable item = record.LocalizedTextTable;
            System.Xml.XmlElement textNodeelem = doc.CreateElement(TextTag);
            rootNode.AppendChild(textNodeelem);

            textNodeelem.SetAttribute(IdAttribute, item.Id.ToString());
            textNodeelem.SetAttribute(NameAttribute, item.Name);
            textNodeelem.SetAttribute(TypeAttribute, ((int) item.LocalizedTextType).ToString());

            // Leaving out the attribute for NoChange matches LoadXmlRecord, which reads a missing
            // status as NoChange.
            if (record.Status != Status.NoChange)
                textNodeelem.SetAttribute(StatusAttribute, record.Status.ToString());

            // Writes one child element per language, named by its XML tag; Language.EnIos, for
            // example, becomes an en_ios element with a text attribute.
            foreach (var pair in item.Text)
            {
                System.Xml.XmlElement textElem = doc.CreateElement(LanguageController.LanguageToXmlTag(pair.Key));
                textElem.SetAttribute(TextAttribute, pair.Value);
                textNodeelem.AppendChild(textElem);
            }
        }

        /// <summary>
        /// Produces the same output as SaveToXml, but only for records whose Status is not
        /// NoChange, so the file holds just new, changed or imported texts.
        /// </summary>
        public static void ExportChangeset(this Dictionary<int, XmlRecord> localizationDict, string filePath)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement rootNode = doc.CreateElement(LocalizationTag);
            doc.AppendChild(rootNode);

            foreach (var item in localizationDict.Values)
            {
                if (item.Status != Status.NoChange)
                {
                    CreateElem(doc, rootNode, item);
                }
            }

            var settings = new System.Xml.XmlWriterSettings { Indent = true };
            using (var writer = System.Xml.XmlWriter.Create(filePath, settings))
                doc.Save(writer);
        }

        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute, so a record without an id
        /// or type makes int.Parse throw.
        /// </summary>
        private static XmlRecord LoadXmlRecord(System.Xml.XmlElement textNode, DataBase dataBase)
        {
            int id = int.Parse(textNode.GetAttribute(IdAttribute));
            var type = (LocalizedTextType) int.Parse(textNode.GetAttribute(TypeAttribute));

            Status status = Status.NoChange;
            string statusStr = textNode.GetAttribute(StatusAttribute);
            // Parsing ignores case, so "changed" and "Changed" both give Status.Changed; an
            // unknown name throws.
            if (!string.IsNullOrEmpty(statusStr))
                status = (Status) Enum.Parse(typeof (Status), statusStr, true);

            XmlRecord xmlRecord = new XmlRecord {Status = status};
            xmlRecord.LocalizedTextTable = new LocalizedTextTable
            {
                DataBase = dataBase,
                Id = id,
                Name = textNode.GetAttribute(NameAttribute),
                LocalizedTextType = type,
                Text = new Dictionary<Language, string>()
            };

            // Maps each child element's tag back to a Language. An unknown tag throws, and two
            // children with the same tag throw on Add.
            foreach (object language in textNode)
            {
                string languageType = (language as System.Xml.XmlElement).Name;
                string text = (language as System.Xml.XmlElement).GetAttribute(TextAttribute);
                xmlRecord.LocalizedTextTable.Text.Add(LanguageController.XmlTagToLanguage(languageType), text);
            }

            return xmlRecord;
        }

        /// <summary>
        /// Merges a changeset into localizationDict: each record replaces any entry with the same
        /// id or is added if new. It is marked Imported so that a later ExportChangeset includes
        /// it. Unlike LoadFromXml, this reads filePath straight from the file system.
        /// </summary>
        public static void ImportChangeset(this Dictionary<int, XmlRecord> localizationDict, string filePath, DataBase dataBase)
        {
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(filePath);

            foreach (object textNodeList in xdoc.GetElementsByTagName(LocalizationTag))
            {
                foreach (object textNode in textNodeList as System.Xml.XmlElement)
                {
                    XmlRecord xmlRecord = LoadXmlRecord(textNode as System.Xml.XmlElement, dataBase);
                    xmlRecord.Status = Status.Imported;

                    localizationDict[xmlRecord.LocalizedTextTable.Id] = xmlRecord;
                }
            }
        }
    }
}
