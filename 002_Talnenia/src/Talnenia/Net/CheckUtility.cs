namespace Talnenia.Net
{
    /// <summary>
    /// The check value of a battle-result request: the server gives a seed (packageLinear) when
    /// the battle starts, the client steps it through a linear congruential generator at each
    /// report and signs the report's bytes with it, so a replayed or edited report fails the check.
    /// </summary>
    public static class CheckUtility
    {
        /// <summary>
        /// The next value of the sequence: (1103515245 * x + 12345) mod 2^31.
        /// </summary>
        public static int GetLinearCongruence(int x)
        {
            return (int)((1103515245L * x + 12345L) & 0x7FFFFFFF);
        }

        /// <summary>
        /// A check value over data keyed by linear: each byte is folded into a running value
        /// (x = x * 31 + b) that starts at linear; the result is non-negative.
        /// </summary>
        public static int GetDataValidation(byte[] data, int linear)
        {
            unchecked
            {
                int x = linear;
                if (data != null)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        x = x * 31 + data[i];
                    }
                }
                return x & 0x7FFFFFFF;
            }
        }
    }
}
