// Stand-in for the outside script PlayerPrefsX: bools and arrays stored through PlayerPrefs, bools as
// ints and each array as one string, its items joined by line breaks. A missing key reads false or empty.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);

    public static bool GetBool(string name) => PlayerPrefs.GetInt(name) == 1;

    public static void SetStringArray(string key, string[] stringArray) => PlayerPrefs.SetString(key, string.Join("\n", stringArray));

    public static string[] GetStringArray(string key)
    {
        string joined = PlayerPrefs.GetString(key);
        return joined.Length == 0 ? new string[0] : joined.Split('\n');
    }

    public static void SetBoolArray(string key, bool[] boolArray) => SetStringArray(key, boolArray.Select(b => b ? "1" : "0").ToArray());

    public static bool[] GetBoolArray(string key) => GetStringArray(key).Select(s => s == "1").ToArray();
}
