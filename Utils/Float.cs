/*
 * Float boxes a float and orders it by value. VersionFloat01 holds a value snapped into 0..1 and
 * flags Set calls that move it more than 0.01 from the last flagged value.
 */
using System;

namespace Utils
{
	public class Float : IComparable<Float>
	{
		public readonly float Value;

		public Float(float value) {
			Value = value;
		}

		public int CompareTo(Float other) {
			return Value.CompareTo(other.Value);
		}
	}

	public struct VersionFloat01 {
        private const float Epsilon = 0.01f;
        public bool Changed { get; private set; }
		public float PrevValue;
		public float CurrnetValue;
		public bool Inited;

		public VersionFloat01(float value) {
			PrevValue = value;
			CurrnetValue = value;
			Inited = false;
			Changed = false;
		}

		public void Set(float value) {
			if (value > 0.99f)
				value = 1;
			if (value < Epsilon) {
				value = 0;
			}
			float diff = value - PrevValue;
			// Starting from Prev 0.5, setting 0.505 leaves Changed false and PrevValue at 0.5.
			// Slow drift therefore adds up until it passes 0.01.
			Changed = diff < -Epsilon || diff > Epsilon || !Inited;
			Inited = true;
			if (Changed) {
				PrevValue = value;
			}
			CurrnetValue = value;
		}
	}
}
