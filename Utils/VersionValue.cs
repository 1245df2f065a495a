/*
 * Keeps the previous and current value. Set flags Changed when the value differs, or on the first
 * Set after construction or Reset.
 */
namespace Utils
{
    public struct VersionValue<T>
    {
        public T PrevValue;
        public T CurrnetValue;
        public bool Inited;
        public bool Changed { get; private set; }

        public VersionValue(T value)
        {
            PrevValue = value;
            CurrnetValue = value;
            Inited = false;
            Changed = false;
        }

        public void Set(T value)
        {
            PrevValue = CurrnetValue;
            CurrnetValue = value;
            // Static object.Equals treats two nulls as equal and otherwise calls the value's
            // Equals override.
            Changed = !Equals(CurrnetValue, PrevValue) || !Inited;
            Inited = true;
        }

        public void Reset()
        {
            Inited = false;
        }
    }
}
