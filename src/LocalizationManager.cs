/*
 * Loads one language's key/value pairs from a JSON file in Resources into a dictionary and answers
 * lookups by key. Unknown keys yield an empty string, which the Localized text components treat as
 * keeping their authored text.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : Singleton<LocalizationManager>
{

    private Dictionary<string, string> localizedText;
    private bool isReady = false;
    private string missingTextString = string.Empty;

    public void LoadLocalizedText(string fileName)
    {
        // Replaced on every call, so loading a second file discards the first; if the file is
        // missing the dictionary stays empty and isReady is left unchanged.
        localizedText = new Dictionary<string, string>();
        string jsonPath = Path.Combine("Modular/Languajes/", fileName);

        TextAsset dataAsset = Resources.Load(jsonPath) as TextAsset;

        if (dataAsset != null)
        {
            string jsonString = dataAsset.text;
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(jsonString);

            for (int i = 0; i < loadedData.items.Length; i++)
            {
                // Dictionary.Add throws on a duplicate key, which stops the load before isReady is
                // set.
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }

            Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
            isReady = true;
        }
    }

    public string GetLocalizedValue(string key)
    {
        string result = missingTextString;
        // localizedText is created only in LoadLocalizedText, so that must run before any lookup.
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }
        return result;
    }

    public bool GetIsReady()
    {
        return isReady;
    }
}
