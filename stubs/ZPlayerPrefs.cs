// Stand-in for ZPlayerPrefs (encrypted PlayerPrefs): Initialize derives an AES key from the
// password and salt; values are encrypted into PlayerPrefs under the same key names. The third
// argument of the getters says whether the stored value is decrypted or read plain.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static byte[] key;

    public static void Initialize(string password, string salt)
    {
        key = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt), 1000, HashAlgorithmName.SHA256, 32);
    }

    public static void SetInt(string name, int value) { SetString(name, value.ToString()); }

    public static void SetString(string name, string value)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            var stored = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(stored, 0);
            cipher.CopyTo(stored, aes.IV.Length);
            PlayerPrefs.SetString(name, Convert.ToBase64String(stored));
        }
    }

    public static int GetInt(string name, int defaultValue, bool isDecrypt)
    {
        if (!isDecrypt) return PlayerPrefs.GetInt(name, defaultValue);
        return int.TryParse(GetString(name, null), out int value) ? value : defaultValue;
    }

    public static string GetString(string name, string defaultValue, bool isDecrypt = true)
    {
        if (!isDecrypt) return PlayerPrefs.GetString(name, defaultValue);
        if (!PlayerPrefs.HasKey(name)) return defaultValue;
        var stored = Convert.FromBase64String(PlayerPrefs.GetString(name));
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(stored.AsSpan(16).ToArray(), stored.AsSpan(0, 16).ToArray()));
        }
    }

    public static void Save() { PlayerPrefs.Save(); }
}
