/*
 * Holds one persistent key-to-translation table loaded from a JSON file in StreamingAssets. An
 * Italian system language loads locale_it.json. Any other language loads nothing, so Localized
 * returns each key unchanged.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour
{

    public static LocalizationManager instance = null;

    Dictionary<string, string> localizedText;
    bool isReady = false;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

        Debug.Log(Application.systemLanguage);

        if (Application.systemLanguage == SystemLanguage.Italian) {
            LoadLocalizedText("locale_it.json");
        }
    }

    public void LoadLocalizedText(string fileName)
    {
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        string dataAsJson = "{\"items\":[]}";

        if (Application.platform == RuntimePlatform.Android) {
            WWW reader = new WWW(filePath);
            while (!reader.isDone) {
            }
            dataAsJson = reader.text;
        } else {
            if (File.Exists(filePath)) {
                dataAsJson = File.ReadAllText(filePath);
            }
        }

        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);
        // Keys in the file must be unique, since Dictionary.Add throws on a repeated key.
        for (int i = 0; i < loadedData.items.Length; i++) {
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
        isReady = true;
    }

    // Called from everywhere by other function to pull an individual string from the hash
    public string Localized(string key)
    {
        // An unknown key, or a table that was never loaded, returns the key itself.
        string result = key;
        if (localizedText != null && localizedText.ContainsKey(key)) {
            result = localizedText[key];
        }
        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
