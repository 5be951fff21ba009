/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 16-byte digest as 32 lowercase hex
 * characters, two per byte.
 */
using System.Security.Cryptography;
using System.Text;

public class MD5Data
{
    /// <summary>
    /// 字符串的MD5(32位小写)
    /// </summary>
    public static string createMd5(string str)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
