/*
 * Replaces a Text component's initial string with its translation once at Start, using that string
 * as the key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    void Start()
    {
        Text text = GetComponent<Text>();
        if (text != null && LocalizationManager.instance != null) {
            text.text = LocalizationManager.instance.Localized(text.text);
        }
    }
}
