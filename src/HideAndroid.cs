/*
 * Deactivates its GameObject on load when running on Android, and leaves it unchanged elsewhere.
 */
using UnityEngine;

public class HideAndroid : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android) {
            gameObject.SetActive(false);
        }
    }
}
