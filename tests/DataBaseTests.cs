/*
 * Checks the data layer against the tables shipped in the output folder's StreamingAssets and
 * against XML written into fresh temporary folders. Each test builds its own DataBase through a
 * SystemResourceLoader, so no loaded state passes between tests. The XML tests write a file, read
 * it back through a loader rooted at the same folder, and compare what survives the round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataBaseLib;
using Xunit;

namespace Tests
{
    public class DataBaseTests
    {
        /// <summary>
        /// The trailing slash matters because the tests append relative paths such as "config.txt"
        /// or "Localization/ru/" straight onto this string; GameTests also starts every Host from
        /// this root.
        /// </summary>
        public static readonly string StreamingAssets = Path.Combine(AppContext.BaseDirectory, "StreamingAssets") + "/";

        /// <summary>
        /// Passing true loads every table; the first test shows that with false LevelTable stays
        /// null.
        /// </summary>
        private static DataBase Load()
        {
            return new DataBase("DataBase/", new SystemResourceLoader(StreamingAssets), true);
        }

        private static string TempFolder()
        {
            // A GUID-named folder per call keeps each test's written files apart; it ends in "/"
            // so file names can be appended directly, and nothing here deletes it afterwards.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Reads one known value from each table, so a table that failed to load or a misparsed
        /// column fails here.
        /// </summary>
        [Fact]
        public void LoadsTheNineShippedTables()
        {
            var dataBase = Load();
            Assert.Equal("Play", dataBase.GetLocalizedText(LocalizedTextType.TooltipPlayButton));
            Assert.Equal(3, dataBase.LevelTable.Count);
            Assert.Equal(new[] { 1 }, dataBase.LevelTable[1].QuestionTableIdList);
            Assert.Equal(PuzzleType.Puzzle1Swap, dataBase.PuzzleTable[1].PuzzleType);
            Assert.Equal(ItemType.Expensive, dataBase.ItemTable[2].Type);
            // The level numbers of an achievement come back as strings, not integers.
            Assert.Equal(new[] { "0", "1" }, dataBase.AchievementTable[1].LevelNumber);
            Assert.Equal(500, dataBase.BonusTable[1].PriceL2);
            Assert.Equal(20, dataBase.SublevelTable[2].Money);
            Assert.Single(dataBase.QuestionTable);
            // A row keeps a reference to the DataBase that loaded it.
            Assert.Same(dataBase, dataBase.GlobalConstantTable[1].DataBase);

            var textsOnly = new DataBase("DataBase/", new SystemResourceLoader(StreamingAssets), false);
            Assert.Null(textsOnly.LevelTable);
            // Assert.Throws matches the type exactly, so a folder without tables must throw a
            // plain Exception, even when only texts are asked for.
            Assert.Throws<Exception>(() => new DataBase("Missing/", new SystemResourceLoader(StreamingAssets), false));
        }

        /// <summary>
        /// The Russian folder is tried first, so the Play tooltip comes out in Russian, while the
        /// level table and config.txt are still read in full.
        /// </summary>
        [Fact]
        public void AlternativeLoaderPrefersTheFirstFolder()
        {
            var russian = new AlternativeResourceLoader(new SystemResourceLoader(StreamingAssets + "Localization/ru/"), new SystemResourceLoader(StreamingAssets));
            var dataBase = new DataBase("DataBase/", russian, true);
            Assert.Equal("Играть", dataBase.GetLocalizedText(LocalizedTextType.TooltipPlayButton));
            Assert.Equal(3, dataBase.LevelTable.Count);
            Assert.True(russian.Exists("config.txt"));
            Assert.Equal(File.ReadAllBytes(StreamingAssets + "config.txt"), russian.ReadAllBytes("config.txt"));

            var folder = TempFolder();
            var written = new AlternativeResourceLoader(new SystemResourceLoader(folder), new SystemResourceLoader(StreamingAssets));
            // Writes go to the first loader's folder, and the missing Sub folder is created along
            // the way.
            written.WriteAllText("Sub/note.txt", "x");
            Assert.Equal("x", File.ReadAllText(folder + "Sub/note.txt"));
            // A file that neither folder holds throws a plain Exception.
            Assert.Throws<Exception>(() => written.ReadAllText("none.txt"));
        }

        /// <summary>
        /// An unknown numeric id (99999) throws, while the enum lookup on the line below gives a
        /// bracketed placeholder instead.
        /// </summary>
        [Fact]
        public void Lookups()
        {
            var dataBase = Load();
            Assert.Equal("(Text 32)", dataBase.GetLocalizedText(LocalizedTextType.TooltipHelpRightArrow));
            Assert.Equal("Player", dataBase.GetLocalizedText(143));
            Assert.Throws<Exception>(() => dataBase.GetLocalizedText(99999));
            Assert.False(dataBase.GetGlobalConstant(GlobalConstantType.DarkFonByDefault).GetBool());
            // Casting 42 to the enum passes the compiler; the lookup then throws because no row
            // has that type.
            Assert.Throws<Exception>(() => dataBase.GetGlobalConstant((GlobalConstantType) 42));

            var level = dataBase.GetLevel(1);
            Assert.Equal("Harbour", level.GetCaption());
            Assert.Equal("The second mosaic", level.GetDescription());
            Assert.Equal(3, level.GetPuzzleTable().Row);
            var question = level.GetQuestionTableList().Single();
            Assert.Equal("What colour is the sky?", question.GetQuestion());
            Assert.Equal("Green", question.GetAnswer(1));
            // Level 7 has no row, so the lookup throws rather than returning null.
            Assert.Throws<Exception>(() => dataBase.GetLevel(7));

            Assert.Equal(800, dataBase.GetBonus(BonusType.Blast).PriceL2);
            // Blast has a bonus row and Life has none; the missing row throws.
            Assert.Throws<Exception>(() => dataBase.GetBonus(BonusType.Life));
            Assert.Equal("Vase", dataBase.ItemTable[1].GetCaption());

            var achievement = dataBase.AchievementTable[2];
            Assert.Equal("First steps|Complete the first two levels|A new frame",
                string.Join("|", achievement.GetCaption(), achievement.GetCondition(), achievement.GetResult()));
            // Achievement 2 names achievement 1 as its prerequisite and returns the same object,
            // while achievement 1 has none and gives null rather than throwing.
            Assert.Same(dataBase.AchievementTable[1], achievement.GetRequiredAchievement());
            Assert.Null(dataBase.AchievementTable[1].GetRequiredAchievement());

            // A row built by hand, attached to no DataBase, still converts its Value: "2.5" parses
            // as a float but throws FormatException as an int.
            var constant = new GlobalConstantTable { Value = "2.5" };
            Assert.Equal(2.5f, constant.GetFloat());
            Assert.Throws<FormatException>(() => constant.GetInt());
        }

        /// <summary>
        /// By default the digits are not grouped (1234567 stays 1234567). Dot and Space group in
        /// threes from the right, so 1234007 becomes 1.234.007 with its inner zeros kept, and 999
        /// gets no separator. The undefined splitter 9 is accepted when set and throws
        /// InvalidCastException only at the next formatting call.
        /// </summary>
        [Fact]
        public void NumberSplitting()
        {
            var dataBase = Load();
            Assert.Equal("1234567", dataBase.GetLocalizedNumber(1234567));
            dataBase.SetNumberSplitterType(NumberSplitterType.Dot);
            Assert.Equal("1.234.007", dataBase.GetLocalizedNumber(1234007));
            dataBase.SetNumberSplitterType(NumberSplitterType.Space);
            Assert.Equal("999", dataBase.GetLocalizedNumber(999));
            Assert.Equal("12 000", dataBase.GetLocalizedNumber(12000));
            dataBase.SetNumberSplitterType((NumberSplitterType) 9);
            Assert.Throws<InvalidCastException>(() => dataBase.GetLocalizedNumber(1));
        }

        /// <summary>
        /// Two rows in the localization layout: id, name and type attributes, then one child per
        /// language tag carrying the text. Row 28 has status="new" and only one English child.
        /// </summary>
        private const string LocalizationXml =
            "<localization>" +
            "<text id=\"27\" name=\"Play\" type=\"27\"><en_bigfish text=\"Play\" /><ru_bigfish text=\"Играть\" /></text>" +
            "<text id=\"28\" name=\"Help\" type=\"28\" status=\"new\"><en_ios text=\"Help\" /></text>" +
            "</localization>";

        [Fact]
        public void LocalizationXml_LoadSaveExportImport()
        {
            var folder = TempFolder();
            File.WriteAllText(folder + "localization.xml", LocalizationXml);
            var dataBase = Load();
            var dict = LocalizationHelper.LoadFromXml(new SystemResourceLoader(folder), "localization.xml", dataBase);
            // Each language child lands under its own Language key.
            Assert.Equal("Играть", dict[27].LocalizedTextTable.Text[Language.RuBigfish]);
            // A row without a status attribute loads as NoChange; status="new" loads as New, and
            // type 28 resolves to TooltipHelpButton.
            Assert.Equal(LocalizationHelper.Status.NoChange, dict[27].Status);
            Assert.Equal(LocalizationHelper.Status.New, dict[28].Status);
            Assert.Equal(LocalizedTextType.TooltipHelpButton, dict[28].LocalizedTextTable.LocalizedTextType);

            // Saving and reloading keeps the ids in order, the texts, the name and the New status.
            dict.SaveToXml(folder + "saved.xml");
            var saved = LocalizationHelper.LoadFromXml(new SystemResourceLoader(folder), "saved.xml", dataBase);
            Assert.Equal(new[] { 27, 28 }, saved.Keys);
            Assert.Equal("Help", saved[28].LocalizedTextTable.Text[Language.EnIos]);
            Assert.Equal("Help", saved[28].LocalizedTextTable.Name);
            Assert.Equal(LocalizationHelper.Status.New, saved[28].Status);

            // The changeset takes only rows whose status is not NoChange, so it holds row 28
            // alone.
            dict.ExportChangeset(folder + "changeset.xml");
            // Opening both written files with FileShare.None succeeds only if saving and exporting
            // closed their streams; a handle left open would make these opens throw IOException.
            File.Open(folder + "changeset.xml", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            File.Open(folder + "saved.xml", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            var changeset = LocalizationHelper.LoadFromXml(new SystemResourceLoader(folder), "changeset.xml", dataBase);
            Assert.Equal(new[] { 28 }, changeset.Keys);

            // Importing into a fresh load marks row 28 Imported and leaves row 27 NoChange.
            var target = LocalizationHelper.LoadFromXml(new SystemResourceLoader(folder), "localization.xml", dataBase);
            target.ImportChangeset(folder + "changeset.xml", dataBase);
            Assert.Equal(LocalizationHelper.Status.Imported, target[28].Status);
            Assert.Equal(LocalizationHelper.Status.NoChange, target[27].Status);

            // An unknown language tag makes loading throw InvalidOperationException.
            File.WriteAllText(folder + "bad.xml", "<localization><text id=\"1\" name=\"x\" type=\"1\"><xx_tag text=\"?\" /></text></localization>");
            Assert.Throws<InvalidOperationException>(() => LocalizationHelper.LoadFromXml(new SystemResourceLoader(folder), "bad.xml", dataBase));
        }

        /// <summary>
        /// Without localization.xml the texts come from the shipped tables. When the first loader's
        /// folder has one, LocalizedTextTable holds exactly its rows, 27 and 28, while the level
        /// table still loads from the shipped folder.
        /// </summary>
        [Fact]
        public void LoadDataBaseTakesLocalizationXmlWhenPresent()
        {
            var folder = TempFolder();
            var plain = LocalizationHelper.LoadDataBase("DataBase/", new SystemResourceLoader(StreamingAssets));
            Assert.Equal("Play", plain.GetLocalizedText(LocalizedTextType.TooltipPlayButton));

            File.WriteAllText(folder + "localization.xml", LocalizationXml);
            var dataBase = LocalizationHelper.LoadDataBase("DataBase/",
                new AlternativeResourceLoader(new SystemResourceLoader(folder), new SystemResourceLoader(StreamingAssets)));
            Assert.Equal(new[] { 27, 28 }, dataBase.LocalizedTextTable.Keys);
            Assert.Equal("Play", dataBase.LocalizedTextTable[27].Text[Language.EnBigfish]);
            Assert.Equal(3, dataBase.LevelTable.Count);
        }

        /// <summary>
        /// SaveToXml writes the rows as they are at that moment, and LoadFromXml overwrites rows by
        /// id. The later edits (Price 1, Name "Changed") are therefore replaced by the saved 300
        /// and "Fountain".
        /// </summary>
        [Fact]
        public void TableXmlSaveAndLoad()
        {
            var folder = TempFolder();
            var loader = new SystemResourceLoader(folder);
            var dataBase = Load();
            dataBase.ItemTable.SaveToXml("items", "item", loader, "Xml/items.xml");
            dataBase.ItemTable[1].Price = 1;
            dataBase.ItemTable[2].Name = "Changed";
            dataBase.ItemTable.LoadFromXml(loader, "Xml/items.xml");
            Assert.Equal(300, dataBase.ItemTable[1].Price);
            Assert.Equal("Fountain", dataBase.ItemTable[2].Name);

            // Each child element sets the row property of the same name from its value attribute,
            // and only rows already in the dictionary are filled.
            var texts = new Dictionary<int, LocalizedTextTable> { { 5, new LocalizedTextTable() } };
            texts.LoadFromXml("<texts><text id=\"5\" name=\"Hi\"><RuText value=\"Привет\" /><TranslateText value=\"Hi\" /></text></texts>");
            Assert.Equal("Hi", texts[5].GetText());
            Assert.Equal("Привет", texts[5].RuText);
            // After TranslateText is set to null, saving and reloading still gives back RuText.
            texts[5].TranslateText = null;
            texts.SaveToXml("texts", "text", loader, "texts.xml");
            texts.LoadFromXml(loader, "texts.xml");
            Assert.Equal("Привет", texts[5].RuText);

            // An id with no existing row throws KeyNotFoundException; no row is added.
            Assert.Throws<KeyNotFoundException>(() => texts.LoadFromXml("<texts><text id=\"6\" name=\"x\" /></texts>"));
            var duplicate = "<texts><text id=\"5\" name=\"x\"><RuText value=\"a\" /><RuText value=\"b\" /></text></texts>";
            // The same property given twice in one row throws, and the message names the row as Id
            // = 5.
            Assert.Contains("Id = 5", Assert.Throws<Exception>(() => texts.LoadFromXml(duplicate)).Message);
        }
    }
}
