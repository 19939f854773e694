using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Added by Initiate.Fade: covers the screen in fadeColor, loads fadeScene once it is fully
/// covered, uncovers it again, then ends the fade and destroys itself.
/// </summary>
public class Fader : MonoBehaviour
{
    public bool start = false;
    public float fadeDamp = 0.0f;
    public string fadeScene;
    public Color fadeColor;

    /// <summary>
    /// Does nothing until start is set, so the fields must be set first.
    /// </summary>
    public void InitiateFader()
    {
        if (start)
        {
            DontDestroyOnLoad(gameObject);
            GetComponent<Image>().color = fadeColor;
            StartCoroutine(FadeInOut());
        }
    }

    IEnumerator FadeInOut()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = 0;
        while (group.alpha < 1)
        {
            group.alpha = Mathf.Clamp01(group.alpha + Time.deltaTime * fadeDamp);
            yield return null;
        }

        SceneManager.LoadScene(fadeScene);

        while (group.alpha > 0)
        {
            group.alpha = Mathf.Clamp01(group.alpha - Time.deltaTime * fadeDamp);
            yield return null;
        }

        Initiate.DoneFading();
        Destroy(gameObject);
    }
}
