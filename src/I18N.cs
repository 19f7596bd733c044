using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Persistent localisation singleton. A language's strings come from
/// StreamingAssets/localizedText_&lt;language&gt;.json, in the LocalizationData format.
/// </summary>
public class I18N : MonoBehaviour
{
    public static I18N Instance;

    private Dictionary<string, string> localizedText = new Dictionary<string, string>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadLocalizedText(string language)
    {
        string path = Path.Combine(Application.streamingAssetsPath, "localizedText_" + language + ".json");
        LocalizationData data = JsonUtility.FromJson<LocalizationData>(File.ReadAllText(path));

        localizedText = new Dictionary<string, string>();
        for (int i = 0; i < data.items.Length; i++)
        {
            localizedText[data.items[i].key] = data.items[i].value;
        }
    }

    /// <summary>
    /// A key with no string is shown as it is.
    /// </summary>
    public string GetString(string key)
    {
        string value;
        return localizedText.TryGetValue(key, out value) ? value : key;
    }
}
