/*
 * Saves and loads dictionaries of records as XML through extension methods. SaveToXml builds one
 * root element with one element per record. Each record element carries id and name attributes,
 * plus one child for every other key the record's Write puts in a flat string dictionary; the text
 * goes out through IResourceLoader. LoadFromXml parses that layout back into the same flat
 * dictionary and hands it to Read on the record already stored under that id, so loading updates
 * existing records and never adds new ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DataBaseLib
{
    public static class XmlHelper
    {
        private const string IdAttribute    = "id";
        private const string NameAttribute  = "name";
        private const string ValueAttribute = "value";

        public static void SaveToXml<T>(this Dictionary<int, T> dict, string tag, string elemTag, IResourceLoader resourceLoader, string filePath)
            where T : DataBaseTable, IXmlReaderWriter
        {
            var xmlDoc = new XmlDocument();
            var rootNode = xmlDoc.CreateElement(tag);
            xmlDoc.AppendChild(rootNode);

            // One scratch dictionary is reused for every record and cleared after each one,
            // because Write implementations here add keys with Add and would throw on keys left
            // from the previous record.
            var tempDict = new Dictionary<string, string>();

            foreach (var rec in dict.Values)
            {
                CreateElem(xmlDoc, rootNode, elemTag, rec, tempDict);
                tempDict.Clear();
            }

            // Indent puts each element on its own line; the whole text is built in a StringWriter
            // before the loader gets it.
            var writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            using (var sw = new StringWriter())
            using (var xw = XmlWriter.Create(sw, writerSettings))
            {
                xmlDoc.WriteTo(xw);
                // Flush pushes the writer's buffered output into the StringWriter, so the string
                // read next is complete.
                xw.Flush();
                var content = sw.GetStringBuilder().ToString();
                resourceLoader.WriteAllText(filePath, content);
            }
        }

        private static void CreateElem<T>(XmlDocument doc, XmlNode rootNode, string tag, T rec, Dictionary<string, string> tempDict)
            where T : DataBaseTable, IXmlReaderWriter
        {
            // Write fills tempDict before the element exists; the record's Id and Name are then
            // set directly as attributes.
            rec.Write(tempDict);

            var elem = doc.CreateElement(tag);
            rootNode.AppendChild(elem);

            elem.SetAttribute(IdAttribute, rec.Id.ToString());
            elem.SetAttribute(NameAttribute, rec.Name);

            foreach (var keyValue in tempDict)
            {
                // Id and Name are already attributes, so their keys are skipped to avoid writing
                // them twice.
                if (keyValue.Key == "Id" || keyValue.Key == "Name")
                {
                    continue;
                }

                // Each remaining key becomes a child element named after it, with its string in a
                // value attribute; for example, Price 100 becomes <Price value="100" />.
                var paramElem = doc.CreateElement(keyValue.Key);
                paramElem.SetAttribute(ValueAttribute, keyValue.Value);
                elem.AppendChild(paramElem);
            }
        }

        public static void LoadFromXml<T>(this Dictionary<int, T> dict, IResourceLoader resourceLoader, string filePath)
            where T : DataBaseTable, IXmlReaderWriter
        {
            LoadFromXml(dict, resourceLoader.ReadAllText(filePath));
        }

        public static void LoadFromXml<T>(this Dictionary<int, T> dict, string content)
            where T : DataBaseTable, IXmlReaderWriter
        {
            var xmldoc = new XmlDocument();
            // A null resolver keeps parsing from fetching external resources such as DTDs.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(content);

            var tempDict = new Dictionary<string, string>();

            // Enumerating the document visits its top-level nodes; non-elements such as a
            // declaration or comment are skipped, and each child element of the root is treated as
            // one record.
            foreach (var rootElem in xmldoc)
            {
                var xmlRootElem = rootElem as XmlElement;
                if (xmlRootElem == null)
                {
                    continue;
                }

                foreach (var elem in xmlRootElem)
                {
                    var idElem = elem as XmlElement;
                    if (idElem == null)
                    {
                        continue;
                    }

                    int id;
                    LoadRecord(idElem, tempDict, out id);

                    // The id must already be a key in dict, or the indexer throws
                    // KeyNotFoundException; LoadRecord refills tempDict for each record before
                    // Read sees it.
                    dict[id].Read(tempDict);
                }
            }
        }

        private static void LoadRecord(XmlElement xmlElement, Dictionary<string, string> tempDict, out int id)
        {
            tempDict.Clear();

            if (xmlElement.GetAttribute(IdAttribute) == null)
            {
                throw new Exception("idValue == null");
            }

            // The id is parsed outside the try block, so a bad id fails with the parser's own
            // exception, without the id-tagged wrapping below.
            id = int.Parse(xmlElement.GetAttribute(IdAttribute));

            try
            {
                // Id and Name are put back as keys, mirroring what CreateElem moved into
                // attributes; a child named Id or Name, or two children with the same name, makes
                // Add throw.
                tempDict.Add("Id", id.ToString());
                tempDict.Add("Name", xmlElement.GetAttribute(NameAttribute));

                foreach (var keyValue in xmlElement)
                {
                    var xmlKeyValue = keyValue as XmlElement;
                    if (xmlKeyValue == null)
                    {
                        continue;
                    }

                    var key = xmlKeyValue.Name;
                    var value = xmlKeyValue.GetAttribute(ValueAttribute);
                    tempDict.Add(key, value);
                }
            }
            catch (Exception ex)
            {
                // The new message embeds the id and the original exception's text, e.g. "Id = 7.
                // Exception: ...", but does not set it as InnerException.
                throw new Exception(string.Format("Id = {0}. Exception: {1}", id, ex));
            }
        }
    }
}
