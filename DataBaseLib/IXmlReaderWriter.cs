/*
 * Copies a record's fields into or out of a flat string dictionary.
 */
using System.Collections.Generic;

namespace DataBaseLib
{
    public interface IXmlReaderWriter
    {
        void Read(Dictionary<string, string> dict);
        void Write(Dictionary<string, string> dict);
    }
}
