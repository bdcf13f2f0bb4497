// Stand-in for CommonLang.Concurrent.AtomicFloat (the maker's utility library): a thread-safe float.
using System.Threading;

namespace CommonLang.Concurrent
{
    public partial class AtomicFloat
    {
        private int mBits;

        public AtomicFloat()
        {
        }

        public float Value
        {
            get { return FromBits(Volatile.Read(ref mBits)); }
        }

        /// <summary>Sets value and returns the old one.</summary>
        public float GetAndSet(float value)
        {
            return FromBits(Interlocked.Exchange(ref mBits, ToBits(value)));
        }

        /// <summary>Adds delta and returns the new value.</summary>
        public float AddAndGet(float delta)
        {
            while (true)
            {
                int old = Volatile.Read(ref mBits);
                float next = FromBits(old) + delta;
                if (Interlocked.CompareExchange(ref mBits, ToBits(next), old) == old)
                {
                    return next;
                }
            }
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        private static int ToBits(float f)
        {
            return System.BitConverter.SingleToInt32Bits(f);
        }

        private static float FromBits(int i)
        {
            return System.BitConverter.Int32BitsToSingle(i);
        }
    }
}
