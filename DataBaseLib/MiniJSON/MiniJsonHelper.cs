/*
 * Turns the loosely typed values of parsed JSON (boxed numbers, strings, List<object>,
 * Dictionary<string, object>) into typed fields. Each Convert method either converts one value or
 * returns a converter function, so converters can be nested, for example an int-keyed dictionary
 * of lists of IDeserializable objects. Deserialize applies a converter to one key of an object
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MiniJSON
{
    public static class MiniJsonHelper
    {
        public static void Deserialize<T>(Dictionary<string, object> dict, ref T field, string key, Func<object, T> convert)
        {
            object value;
            // A missing key leaves the field at its current value instead of resetting it.
            if (dict.TryGetValue(key, out value))
                field = convert(value);
        }

        public static int ConvertInt(object value)
        {
            // A boxed double is rounded to even, so 2.5 gives 2 and 3.5 gives 4. The invariant
            // culture fixes how numeric strings are parsed.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static string ConvertString(object value)
        {
            return (string) value;
        }

        public static Func<object, T> ConvertEnum<T>(Func<int, T> convert)
        {
            return value => convert(ConvertInt(value));
        }

        public static Func<object, List<T>> ConvertList<T>(Func<object, T> convert)
        {
            return value => ((List<object>) value).Select(convert).ToList();
        }

        public static Func<object, Dictionary<TKey, TValue>> ConvertDictionary<TKey, TValue>(Func<object, TKey> convertKey, Func<object, TValue> convertValue)
        {
            // JSON object keys are always strings, so convertKey receives a string. Two keys that
            // convert to the same value, such as "1" and "01", make ToDictionary throw.
            return value => ((Dictionary<string, object>) value).ToDictionary(p => convertKey(p.Key), p => convertValue(p.Value));
        }

        public static Func<object, Dictionary<int, T>> ConvertDictionary<T>(Func<object, T> convert)
        {
            // Keys are parsed as ints, so the key "7" becomes 7.
            return ConvertDictionary(ConvertInt, convert);
        }

        public static T ConvertType<T>(object value) where T : IDeserializable, new()
        {
            // The new() constraint lets each element be built empty and then fill itself from its
            // own dictionary.
            var result = new T();
            result.Deserialize((Dictionary<string, object>) value);
            return result;
        }
    }
}
