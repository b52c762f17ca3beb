using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts login names, passwords and connection strings. The same text always gives the same
/// cipher text, because the stored procedures compare encrypted values.
/// </summary>
public static class Cryptography
{
    private static readonly byte[] Key = Encoding.ASCII.GetBytes("iERP#Lab$Monitor");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("Instrument@2009!");

    public static string Encrypt(string plainText)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform enc = aes.CreateEncryptor(Key, IV))
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText ?? "");
            return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
        }
    }

    /// <summary>Returns the text unchanged when it is not cipher text of this class.</summary>
    public static string Decrypt(string cipherText)
    {
        try
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform dec = aes.CreateDecryptor(Key, IV))
            {
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
            }
        }
        catch (Exception)
        {
            return cipherText;
        }
    }
}
