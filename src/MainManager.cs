/*
 * Handles the main menu. At Start the music button and playback are matched to the stored no-music
 * setting, and later taps toggle both. Other buttons fade to the choice, achievement and settings
 * scenes, start the noads purchase through IapManager, or open the GameCenterManager leaderboard.
 * A successful purchase sets the stored no-ads flag, which GameManager checks before trying an
 * interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainManager : MonoBehaviour
{
    public AudioClip audioButton;
    public Button buttonMusic;

    // Use this for initialization
    void Start()
    {
        if (Storage.GetNoMusic()) {
            // A non-interactable music button marks music as off.
            buttonMusic.interactable = false;
            AudioManager.instance.Stop();
        } else {
            buttonMusic.interactable = true;
            if (!AudioManager.instance.IsPlaying()) {
                AudioManager.instance.Play();
            }
        }
    }

    public void LoadGame()
    {
        PlayAudioButton();
        Initiate.Fade("ChoiceScene", Data.color, Data.fadeMultiplier);
    }

    public void LoadAchievement()
    {
        PlayAudioButton();
        Initiate.Fade("AchievementScene", Data.color, Data.fadeMultiplier);
    }

    public void LoadSettings()
    {
        PlayAudioButton();
        Initiate.Fade("SettingsScene", Data.color, Data.fadeMultiplier);
    }

    public void RemoveAds()
    {
        PlayAudioButton();
        IapManager.instance.BuyProduct("noads", BuyCallback);
    }

    void BuyCallback(bool success, string product, string message)
    {
        // The purchase callback receives the product id without the store prefix, so it is
        // compared with the plain noads id.
        if (success && product == "noads") {
            Storage.SetNoAds(true);
        }
    }

    public void ToggleMusic()
    {
        PlayAudioButton();

        // AudioManager's Play and Stop persist the toggle through Storage.
        if (buttonMusic.IsInteractable()) {
            buttonMusic.interactable = false;
            AudioManager.instance.Stop();
        } else {
            buttonMusic.interactable = true;
            AudioManager.instance.Play();
        }
    }

    public void ShowLeaderboardUI()
    {
        PlayAudioButton();
        GameCenterManager.instance.ShowLeaderboardUI();
    }

    public void PlayAudioButton()
    {
        if (AudioManager.instance != null) {
            AudioManager.instance.PlayOneShot(audioButton);
        }
    }
}
