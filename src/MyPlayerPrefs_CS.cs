/*
 * Static pass-throughs to XenoPrefs that DataManager_CS uses for its saved values. The numeric
 * readers pass 0 or 0f as the fallback argument, and HasKey maps to HasEntry.
 */
using UnityEngine;

public class MyPlayerPrefs_CS : MonoBehaviour {

	#region methods
	public static int GetInt(string name)
    {
        return XenoPrefs.GetInt(name, 0);
    }

    public static float GetFloat(string name)
    {
        return XenoPrefs.GetFloat(name, 0f);
    }

    public static string GetString(string name)
    {
        return XenoPrefs.GetString(name, string.Empty);
    }

    public static void SetInt(string name, int value)
    {
        XenoPrefs.SetInt(name, value);
    }

    public static void SetFloat(string name, float value)
    {
        XenoPrefs.SetFloat(name, value);
    }

    public static void SetString(string name, string value)
    {
        XenoPrefs.SetString(name, value);
    }

    public static bool HasKey(string name)
    {
        return XenoPrefs.HasEntry(name);
    }

    public static void DeleteAll()
    {
        // DeleteAll and DeleteKey both map to Delete, told apart only by whether a key is passed.
        XenoPrefs.Delete();
    }

    public static void DeleteKey(string name)
    {
        XenoPrefs.Delete(name);
    }

    public static void Save()
    {
        XenoPrefs.Save();
    }
    #endregion
}
