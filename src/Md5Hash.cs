/*
 * Hashes a byte array with MD5 into 32 lowercase hex characters: each of the 16 digest bytes
 * becomes two characters through "x2".
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5
/// </summary>
public class Md5Hash
{
    /// <summary>
    /// 获取数据的 MD5（32 位小写十六进制）
    /// </summary>
    public static string GetMd5Hash(byte[] input)
    {
        byte[] data = MD5.Create().ComputeHash(input);
        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }
}
