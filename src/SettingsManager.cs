/*
 * Button handlers for the settings screen; each plays the button clip through AudioManager when
 * one exists. The handlers then fade to MainScene, call iOSReviewRequest.Request, open external
 * pages, share a subject and link with NativeShare at the end of the frame, or restore or buy the
 * noads product through IapManager. Purchases and restores report to BuyCallback, which stores the
 * no-ads flag.
 */
using System.Collections;
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public AudioClip audioButton;

    void Start()
    {
    }

    void Update()
    {
    }

    public void LoadMain()
    {
        PlayAudioButton();
        Initiate.Fade("MainScene", Data.color, Data.fadeMultiplier);
    }

    public void RateGame()
    {
        PlayAudioButton();
        iOSReviewRequest.Request();
    }

    public void FacebookPage()
    {
        PlayAudioButton();
        Application.OpenURL("https://www.facebook.com/example-studio-page");
    }

    public void InstagramPage()
    {
        PlayAudioButton();
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }

    public void ShareGame()
    {
        PlayAudioButton();
        StartCoroutine(Share());
    }

    IEnumerator Share()
    {
        yield return new WaitForEndOfFrame();

        NativeShare share = new NativeShare();
        share.SetSubject("Pearl Game").SetText("https://itunes.apple.com/app/idYOUR_APP_ID").Share();
    }

    public void RestorePurchases()
    {
        PlayAudioButton();
        IapManager.instance.RestorePurchases(BuyCallback);
    }

    public void RemoveAds()
    {
        PlayAudioButton();
        IapManager.instance.BuyProduct("noads", BuyCallback);
    }

    public void OpenSaveMe()
    {
        PlayAudioButton();
        Application.OpenURL("itms-apps:itunes.apple.com/app/idYOUR_SAVE_ME_APP_ID");
    }

    private void BuyCallback(bool success, string product, string message)
    {
        // Only a successful noads result writes the flag. A failure or another product leaves the
        // stored value as it was and never sets it back to false.
        if (success && product == "noads")
        {
            Storage.SetNoAds(true);
        }
    }

    public void PlayAudioButton()
    {
        if (AudioManager.instance != null)
        {
            AudioManager.instance.PlayOneShot(audioButton);
        }
    }
}
