/*
 * String helpers for file paths and for splitting text at a separator character. They scan by
 * index from one end and return substrings that leave out the separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils {
	public static class FilePathHelper {
		/// <summary>
		/// Scans back from the end only as far as the last '/' or '\\'. "d.v2/file.tar.gz" becomes
		/// "d.v2/file.tar", and "d.v2/file" stays as it is.
		/// </summary>
		public static string RemoveExtension(this string file) {
			for (int i = file.Length - 1; i >= 0 && file[i] != '/' && file[i] != '\\'; i--) {
				if (file[i] == '.')
					return file.Substring(0, i);
			}
			return file;
		}

		/// <summary>
		/// Only '/' counts here: "a/b/c.txt" gives "c.txt", and text without '/' comes back whole.
		/// </summary>
		public static string RemovePath(this string s) {
			foreach (int i in Enumerable.Range(0, s.Length)) {
				if (s[s.Length - 1 - i] == '/') {
					return s.Substring(s.Length - i);
				}
			}
			return s;
		}

		public static string GetFileName(this string s) {
			string left;
			string right;
			if (!s.SplitRight(new HashSet<char>{'/', '\\'}, out left, out right)) {
				throw new Exception("Unable to GetPath(). (Empty path)");
			}
			return right;
		}

		public static string GetPath(this string s) {
			string left;
			string right;
			// Throws when the text has no '/' or '\\'. The returned directory always ends in '/',
			// even after a split at '\\'.
			if (!s.SplitRight(new HashSet<char>{'/', '\\'}, out left, out right)) {
				throw new Exception("Unable to GetPath(). (Empty path)");
			}
			return left + "/";
		}

		/// <summary>
		/// SplitLeft cuts at the first splitter and SplitRight at the last, so "k=v=w" gives ("k",
		/// "v=w") and ("k=v", "w"). With no match, both outputs are null and the result is false.
		/// </summary>
		public static bool SplitLeft(this string text, char splitter, out string left, out string right) {
			foreach (int i in Enumerable.Range(0, text.Length)) {
				if (text[i] == splitter) {
					left = text.Substring(0, i);
					right = text.Substring(i + 1);
					return true;
				}
			}
			left = null;
			right = null;
			return false;
		}

		public static bool SplitRight(this string text, char splitter, out string left, out string right) {
			foreach (int i in Enumerable.Range(0, text.Length)) {
				int realI = text.Length - 1 - i;
				if (text[realI] == splitter) {
					left = text.Substring(0, realI);
					right = text.Substring(realI + 1);
					return true;
				}
			}
			left = null;
			right = null;
			return false;
		}
        public static bool SplitRight(this string text, HashSet<char> splitter,out string left, out string right)
        {
            foreach (int i in Enumerable.Range(0, text.Length))
            {
                int realI = text.Length - 1 - i;
                if (splitter.Contains(text[realI]))
                {
                    left = text.Substring(0, realI);
                    right = text.Substring(realI + 1);
                    return true;
                }
            }
            left = null;
            right = null;
            return false;
        }  
	}
}
