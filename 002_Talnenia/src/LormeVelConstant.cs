/*
 * Holds static helpers for the passport protocol: RSA encryption of a UTF-8 string, XML root
 * wrapping, and conversion between bytes and hex. getRSAString builds the key from two decimal
 * strings with GetBytes, encrypts, and hex-encodes the result with parseByte2HexStr.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class LormeVelConstant
{
    public static string getRSAString(string text, string publicKey, string modulus)
    {
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        RSAParameters rsap = new RSAParameters();
        rsap.Exponent = GetBytes(publicKey);
        rsap.Modulus = GetBytes(modulus);
        rsa.ImportParameters(rsap);
        // Passing false selects PKCS#1 v1.5 padding rather than OAEP, and the ciphertext is one
        // modulus length long.
        byte[] b = rsa.Encrypt(Encoding.UTF8.GetBytes(text), false);
        return parseByte2HexStr(b);
    }

    public static string addRoot(string str, string root)
    {
        string beginTag = "<" + root + ">";
        string endTag = "</" + root + ">";
        return beginTag + str + endTag;
    }

    /// <summary>
    /// 两个字符转换为一个byte,代表ascii码
    /// </summary>
    /// <param name="hexStr">16进制字符串</param>
    /// <returns>字节数组</returns>
    public static byte[] parseHexStr2Byte(string hexStr)
    {
        // An empty string gives null, and an odd length drops the last character. For example,
        // "1A2" gives the single byte 0x1A.
        if (hexStr.Length < 1)
        {
            return null;
        }
        byte[] result = new byte[hexStr.Length / 2];
        for (int i = 0; i < hexStr.Length / 2; i++)
        {
            int high = Convert.ToInt32(hexStr.Substring(i * 2, 1), 16);
            int low = Convert.ToInt32(hexStr.Substring(i * 2 + 1, 1), 16);
            result[i] = (byte)(high * 16 + low); 
        } 
      
        return result;
    }

    /// <summary>
    /// Writes each byte as two uppercase hex digits, for example {0x0A, 0xFF} gives "0AFF".
    /// </summary>
    public static string parseByte2HexStr(byte[] buf)
    {
        string result = string.Empty;
        for (int i = 0; i < buf.Length; i++)
        {
            string hex = Convert.ToString(buf[i] & 0xFF, 16);
            if (hex.Length == 1)
            {
                hex = '0' + hex;
            }
            result += hex.ToUpper();
        }
        return result;
    }

    /// <summary>
    /// Turns a decimal string into big-endian bytes. The binary digits are left-padded to a
    /// multiple of 8 and then cut into bytes. For example, "300" gives 100101100 (9 bits), padded
    /// to 0000000100101100, which is {0x01, 0x2C}.
    /// </summary>
    public static byte[] GetBytes(string num)
    {
        BigInteger i = new BigInteger(num, 10);
        string bin = i.ToString(2);
        if (bin.Length % 8 > 0)
            bin = new String('0', 8 - bin.Length % 8) + bin;
        byte[] res = new byte[bin.Length / 8];
        for (int j = 0; j < res.Length; j++)
        {
            string s = bin.Substring(8 * j, 8);
            res[j] = Convert.ToByte(s, 2);
        }
        return res;
    }
}
