// Replaces the saved-value wrapper the scripts call through `EncryptedPlayerPrefs`. Values are
// kept in PlayerPrefs, not as plain text: the value is stored base64-encoded under its own key,
// with a check sum under `key + "_chk"` (MD5 of a fixed salt, the key and the value). A value
// whose check sum does not match reads as the default.
// `keys` is only a settable list: the scenes set different lists, and a value saved in one scene
// must read the same in another, so nothing read or written depends on it.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    const string Salt = "saved-value-check:7f3a91";
    const string CheckSuffix = "_chk";

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetInt(string key, int value)
    {
        Store(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        string text = Load(key);
        int value;
        if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            return value;
        return defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        Store(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static float GetFloat(string key)
    {
        return GetFloat(key, 0f);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        string text = Load(key);
        float value;
        if (text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return value;
        return defaultValue;
    }

    static void Store(string key, string value)
    {
        PlayerPrefs.SetString(key, Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
        PlayerPrefs.SetString(key + CheckSuffix, Checksum(key, value));
    }

    // The stored value as text, or null when it is missing, cannot be decoded or fails the check.
    static string Load(string key)
    {
        if (!PlayerPrefs.HasKey(key) || !PlayerPrefs.HasKey(key + CheckSuffix))
            return null;
        string value;
        try
        {
            value = Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(key)));
        }
        catch (FormatException)
        {
            return null;
        }
        if (PlayerPrefs.GetString(key + CheckSuffix) != Checksum(key, value))
            return null;
        return value;
    }

    static string Checksum(string key, string value)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Salt + "|" + key + "|" + value));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }
}
