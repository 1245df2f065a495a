/*
 * Wraps an int in a class ordered by its value.
 */
using System;

namespace Utils
{
	public class Int : IComparable<Int>
	{
		public readonly int Value;

		public Int(int value) {
			Value = value;
		}
		
		public int CompareTo(Int other) {
			return Value.CompareTo(other.Value);
		}
	}
}
