/*
 * Wraps a Dictionary so that reading a missing key builds its value with the supplied constructor
 * and stores it. Keys, Values, enumeration and ContainsKey see only stored entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Utils
{
	public class DictionaryDefault<TKey, TValue>: IEnumerable<KeyValuePair<TKey, TValue>>
	{
		private readonly Dictionary<TKey, TValue> Dictionary = new Dictionary<TKey, TValue>();
		private readonly Func<TKey, TValue> DefaultValueConstructor;

		public IEnumerable<TKey> Keys {
			get { return Dictionary.Keys; }
		}

		public IEnumerable<TValue> Values {
			get { return Dictionary.Values; }
		}

        public DictionaryDefault(Func<TKey, TValue> defaultValueConstructor) {
			this.DefaultValueConstructor = defaultValueConstructor;
		}

		/// <summary>
		/// TChild only constrains the caller; the lookup is the same as Get(key).
		/// </summary>
		public TValue Get<TChild>(TKey key) where TChild: TKey {
			return Get(key);

		}

		public TValue Get(TKey key) {
            TValue value;
			if (Dictionary.TryGetValue(key, out value)) {
				return value;
			}
			// The constructor runs once per key because its result is stored, so later calls
			// return the same value until Remove or Clear.
			value = DefaultValueConstructor(key);
			Dictionary.Add(key, value);
			return value;
		}

		public void Set(TKey key, TValue value) {
			Dictionary[key] = value;
		}

		public void Clear() {
			Dictionary.Clear();
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
			return Dictionary.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public bool ContainsKey(TKey key) {
			return Dictionary.ContainsKey(key);
		}

		/// <summary>
		/// Removing an absent key does nothing.
		/// </summary>
		public void Remove(TKey key) {
			if (Dictionary.ContainsKey(key)) {
				Dictionary.Remove(key);
			}
		}
	}
}
