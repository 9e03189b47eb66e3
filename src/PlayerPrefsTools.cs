using UnityEngine;

/// <summary>
/// Saved values over PlayerPrefs; a bool is kept as 1 or 0.
/// </summary>
public static class PlayerPrefsTools
{
    public static int GetData(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
    public static bool GetData(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }
    public static void SetData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public static void SetData(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
