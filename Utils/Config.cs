/*
 * Parses key=value lines into a map from each key to all of its values, in file order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
	public class Config {
		public readonly Dictionary<string, List<string>> Dictionary = new Dictionary<string, List<string>>();
		public Config() {
            
		}

		public Config(string fileText) {
			var strings = fileText.Split('\n');
			foreach (string str in strings) {
				var args = str.Split('=');
				// Only lines with exactly one '=' count. A trailing '\r' is cut from the value
				// only, so "a=1\r\na=2" gives a → ["1","2"].
				if (args.Length == 2) {
					if (args[1].Length > 0 && args[1].Last() == '\r')
						args[1] = args[1].Substring(0, args[1].Length - 1);
					if (!Dictionary.ContainsKey(args[0])) {
						Dictionary.Add(args[0], new List<string>());
					}
					Dictionary[args[0]].Add(args[1]);
				}
			}
		}
	}
}
