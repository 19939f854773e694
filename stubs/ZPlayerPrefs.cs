// Stand-in for the ZPlayerPrefs plug-in (encrypted preferences): each key and value goes through
// PlayerPrefs encrypted with AES under a key derived from the password and salt, so other strings
// read nothing back.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static byte[] key;
    static byte[] iv;

    public static void Initialize(string password, string salt)
    {
        byte[] derived = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt), 10000, HashAlgorithmName.SHA256, 48);
        key = derived[..32];
        iv = derived[32..];
    }

    public static void SetInt(string name, int value)
    {
        PlayerPrefs.SetString(Encrypt(name), Encrypt(value.ToString()));
    }

    /// <summary>
    /// 0 when the key is absent.
    /// </summary>
    public static int GetInt(string name)
    {
        string stored = PlayerPrefs.GetString(Encrypt(name), null);
        return stored == null ? 0 : int.Parse(Decrypt(stored));
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
        }
    }

    static string Decrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
        }
    }
}
