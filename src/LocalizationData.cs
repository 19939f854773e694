/*
 * Serializable shapes for JsonUtility: a file holds an items array of key and value string pairs.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;

    public LocalizationItem()
    {
        key = string.Empty;
        value = string.Empty;
    }
}

[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}
