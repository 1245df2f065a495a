/*
 * Typed integer indices. Index1 wraps one int and Index2 a pair of ints, each tagged with a type
 * that exists only to keep indices of different sets apart.
 */
namespace GameLogic
{
    public struct Index1<TSet>
    {
        public readonly int Value;

        public Index1(int value)
        {
            Value = value;
        }

        public static bool operator ==(Index1<TSet> index1, Index1<TSet> index2)
        {
            return index1.Value == index2.Value;
        }

        public static bool operator !=(Index1<TSet> index1, Index1<TSet> index2)
        {
            return index1.Value != index2.Value;
        }

        /// <summary>
        /// Equality and the hash code follow Value alone, so Index1 values of the same set with
        /// equal numbers act as the same dictionary key.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Index1<TSet> && ((Index1<TSet>) obj).Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            // Prints the bare number, which resource paths built with string.Format put directly
            // into file names.
            return Value.ToString();
        }
    }

    public struct Index2<TGrid>
    {
        public readonly int Value1;
        public readonly int Value2;

        public Index2(int value1, int value2)
        {
            Value1 = value1;
            Value2 = value2;
        }
    }
}
