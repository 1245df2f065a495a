/*
 * Contract for types that fill their own fields from a parsed JSON object.
 */
using System.Collections.Generic;

namespace MiniJSON
{
    public interface IDeserializable
    {
        void Deserialize(Dictionary<string, object> dict);
    }
}
