/*
 * Pairs a value of any type with a float Elapse amount.
 */
namespace Utils
{
    public struct ValueHistory<T>
    {
        public T Value;
        public float Elapse;
    }
}
