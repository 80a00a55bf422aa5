using UnityEngine;

/// <summary>
/// Saved values, kept in PlayerPrefs under the same keys so that direct PlayerPrefs reads see them.
/// A bool is stored as 1 or 0.
/// </summary>
public class SaveDataManager : MySingletonMonoBehaviour<SaveDataManager>
{
    public int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, System.Convert.ToInt32(defaultValue)) != 0;
    }

    public void SetBool(string key, bool value)
    {
        SetInt(key, System.Convert.ToInt32(value));
    }
}
