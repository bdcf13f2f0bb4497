using System.IO;
using System.Text;

/// <summary>
/// MD5 digests as 32 lower-case hex digits, of a file or of a text (UTF-8).
/// </summary>
public static class MD5
{
    /// <summary>
    /// Digest of the file's bytes; an empty string when the file cannot be read.
    /// </summary>
    public static string Com(string path)
    {
        try
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                return ToHex(md5.ComputeHash(fs));
            }
        }
        catch (IOException e)
        {
            Debuger.LogWarning("MD5.Com " + path + " " + e.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// Digest of the text's UTF-8 bytes (null counts as empty).
    /// </summary>
    public static string ComContent(string content)
    {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(content ?? string.Empty)));
        }
    }

    private static string ToHex(byte[] hash)
    {
        StringBuilder sb = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
