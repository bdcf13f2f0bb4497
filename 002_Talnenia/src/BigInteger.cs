using System;
using System.Text;

/// <summary>
/// An integer of any size, read from and written in any base from 2 to 36.
/// </summary>
public class BigInteger
{
    private const string DIGITS = "0123456789abcdefghijklmnopqrstuvwxyz";

    private System.Numerics.BigInteger m_Value;

    /// <summary>
    /// Reads text in the given base (a leading '-' for negative numbers); throws FormatException
    /// for a digit outside the base.
    /// </summary>
    public BigInteger(string text, int radix)
    {
        CheckRadix(radix);
        string digits = text.Trim();
        bool negative = digits.StartsWith("-");
        if (negative)
        {
            digits = digits.Substring(1);
        }
        if (digits.Length == 0)
        {
            throw new FormatException("BigInteger: no digits");
        }
        System.Numerics.BigInteger value = System.Numerics.BigInteger.Zero;
        foreach (char c in digits.ToLowerInvariant())
        {
            int digit = DIGITS.IndexOf(c);
            if (digit < 0 || digit >= radix)
            {
                throw new FormatException("BigInteger: '" + c + "' is not a digit in base " + radix);
            }
            value = value * radix + digit;
        }
        m_Value = negative ? -value : value;
    }

    /// <summary>
    /// The number in the given base, lower-case digits.
    /// </summary>
    public string ToString(int radix)
    {
        CheckRadix(radix);
        if (m_Value.IsZero)
        {
            return "0";
        }
        System.Numerics.BigInteger value = System.Numerics.BigInteger.Abs(m_Value);
        StringBuilder sb = new StringBuilder();
        while (!value.IsZero)
        {
            int digit = (int)(value % radix);
            sb.Insert(0, DIGITS[digit]);
            value /= radix;
        }
        if (m_Value.Sign < 0)
        {
            sb.Insert(0, '-');
        }
        return sb.ToString();
    }

    public override string ToString()
    {
        return ToString(10);
    }

    private static void CheckRadix(int radix)
    {
        if (radix < 2 || radix > 36)
        {
            throw new ArgumentOutOfRangeException("radix");
        }
    }
}
