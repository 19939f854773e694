/*
 * Runs the game-mode selection screen. In Awake, each of five mode buttons is shown as open or
 * locked. A mode is open if it is already stored as unlocked, if Data.modes gives it no
 * requirement, or if its Storage game or victory count meets the requirement. Pressing a button
 * starts that mode, or, if the mode is locked, opens a panel showing the requirement and the
 * player's progress. Starting a mode whose requirement is met but whose unlock is not yet stored
 * either offers a rewarded-video panel or, when ads are off, stores the unlock straight away.
 * Panels open with a ScaleIn animation and close through a coroutine that waits for ScaleOut.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChoiceManager : MonoBehaviour
{
    public Button buttonEasyMode;
    public Button buttonMediumMode;
    public Button buttonHardMode;
    public Button buttonExtremeMode;
    public Button buttonPlayerMode;

    public GameObject panelUnlockInfo;
    public Text textTitleUnlockInfo;
    public Text textScoreUnlockInfo;

    public GameObject panelUnlockVideo;

    public AudioClip audioButton;

    private void Awake()
    {
        CheckGameMode(GameMode.easy, buttonEasyMode);
        CheckGameMode(GameMode.medium, buttonMediumMode);
        CheckGameMode(GameMode.hard, buttonHardMode);
        CheckGameMode(GameMode.extreme, buttonExtremeMode);
        CheckGameMode(GameMode.player, buttonPlayerMode);
    }

    private void CheckGameMode(GameMode mode, Button button)
    {
        // A mode with a stored unlock, or with no entry or a null entry in Data.modes, is always
        // open. Otherwise the count decides: for a victory requirement of 5 with 3 stored
        // victories, 3 >= 5 is false, so the button is locked.
        if (!Storage.GetModeUnlock(mode) && Data.modes.ContainsKey(mode) && Data.modes[mode] != null)
        {
            Achievement achievement = Data.modes[mode];
            // For any achievement type other than games or victory the count stays 0, so such a
            // mode opens only if its value is 0 or less.
            double count = 0;

            if (achievement.type == AchievementType.games)
            {
                count = Storage.GetGames(achievement.mode);
            }
            else if (achievement.type == AchievementType.victory)
            {
                count = Storage.GetVictory(achievement.mode);
            }

            if (count >= achievement.value)
            {
                SetButton(button, true);
            }
            else
            {
                SetButton(button, false);
            }
        }
        else
        {
            SetButton(button, true);
        }
    }

    private void SetButton(Button button, bool interactable)
    {
        button.interactable = interactable;

        // Each button is expected to have Icon, Lock and Image children; Image2 is optional and is
        // checked with Find before use.
        GameObject icon = button.transform.Find("Icon").gameObject;
        if (icon != null)
        {
            icon.SetActive(interactable);
        }

        GameObject lockIcon = button.transform.Find("Lock").gameObject;
        if (lockIcon != null)
        {
            lockIcon.SetActive(!interactable);
        }

        GameObject image = button.transform.Find("Image").gameObject;
        if (image != null)
        {
            if (interactable)
            {
                // Unlocked images are opaque white with a half-transparent black shadow; locked
                // images are black at alpha 60 of 255 with the shadow fully transparent.
                image.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                image.GetComponent<Shadow>().effectColor = new Color32(0, 0, 0, 128);
            }
            else
            {
                image.GetComponent<Image>().color = new Color32(0, 0, 0, 60);
                image.GetComponent<Shadow>().effectColor = new Color32(0, 0, 0, 0);
            }
        }

        if (button.transform.Find("Image2") != null)
        {
            GameObject image2 = button.transform.Find("Image2").gameObject;
            if (image2 != null)
            {
                if (interactable)
                {
                    image2.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    image2.GetComponent<Shadow>().effectColor = new Color32(0, 0, 0, 128);
                }
                else
                {
                    image2.GetComponent<Image>().color = new Color32(0, 0, 0, 60);
                    image2.GetComponent<Shadow>().effectColor = new Color32(0, 0, 0, 0);
                }
            }
        }
    }

    public void OneVsPcEasy()
    {
        // The interactable state set in Awake decides whether to start the game or explain the
        // unlock requirement.
        if (buttonEasyMode.IsInteractable())
        {
            LoadGame(GameMode.easy);
        }
        else
        {
            ShowUnlockInfoPanel(GameMode.easy);
        }
    }

    public void OneVsPcMedium()
    {
        if (buttonMediumMode.IsInteractable())
        {
            LoadGame(GameMode.medium);
        }
        else
        {
            ShowUnlockInfoPanel(GameMode.medium);
        }
    }

    public void OneVsPcHard()
    {
        if (buttonHardMode.IsInteractable())
        {
            LoadGame(GameMode.hard);
        }
        else
        {
            ShowUnlockInfoPanel(GameMode.hard);
        }
    }

    public void OneVsPcExtreme()
    {
        if (buttonExtremeMode.IsInteractable())
        {
            LoadGame(GameMode.extreme);
        }
        else
        {
            ShowUnlockInfoPanel(GameMode.extreme);
        }
    }

    public void OneVsOne()
    {
        if (buttonPlayerMode.IsInteractable())
        {
            LoadGame(GameMode.player);
        }
        else
        {
            ShowUnlockInfoPanel(GameMode.player);
        }
    }

    public void LoadGame(GameMode mode)
    {
        PlayAudioButton();

        // This branch covers a mode whose requirement exists and whose unlock is not stored yet.
        // The unlock is stored only after the video reward, or right away when ads are off or no
        // AdsManager exists.
        if (!Storage.GetModeUnlock(mode) && Data.modes.ContainsKey(mode) && Data.modes[mode] != null)
        {
            // Data.mode is set before the video panel opens, so RewardedVideoCallback, which runs
            // later, knows which mode to unlock.
            Data.mode = mode;
            if (!Storage.GetNoAds() && AdsManager.instance != null)
            {
                ShowPanel(panelUnlockVideo);
            }
            else
            {
                Storage.SetModeUnlock(mode, true);
                Initiate.Fade("GameScene", Data.color, Data.fadeMultiplier);
            }
        }
        else
        {
            Data.mode = mode;
            Initiate.Fade("GameScene", Data.color, Data.fadeMultiplier);
        }
    }

    public void LoadMainMenu()
    {
        PlayAudioButton();
        Initiate.Fade("MainScene", Data.color, Data.fadeMultiplier);
    }

    private void ShowUnlockInfoPanel(GameMode mode)
    {
        PlayAudioButton();

        if (!Storage.GetModeUnlock(mode) && Data.modes.ContainsKey(mode) && Data.modes[mode] != null)
        {
            Achievement achievement = Data.modes[mode];
            double count = 0;
            string text = string.Empty;

            if (achievement.type == AchievementType.games)
            {
                count = Storage.GetGames(achievement.mode);
                // The whole English sentence, with the upper-cased mode name built in, is used as
                // the localization key, and {0} is then filled with the value. For a games
                // requirement of 10 in easy mode, the key is "PLAY {0} GAMES IN EASY MODE TO
                // UNLOCK" and the result reads 10.
                text = string.Format(Localize("PLAY {0} GAMES IN " + achievement.mode.ToString().ToUpper() + " MODE TO UNLOCK"), achievement.value);
            }
            else if (achievement.type == AchievementType.victory)
            {
                count = Storage.GetVictory(achievement.mode);
                text = string.Format(Localize("WIN {0} GAMES IN " + achievement.mode.ToString().ToUpper() + " MODE TO UNLOCK"), achievement.value);
            }

            // If the requirement is already met, no panel is shown.
            if (count < achievement.value)
            {
                textTitleUnlockInfo.text = text;
                // Progress shows as count over target, e.g. "3/10".
                textScoreUnlockInfo.text = count + "/" + achievement.value;
                ShowPanel(panelUnlockInfo);
            }
        }
    }

    public void HideUnlockInfoPanel()
    {
        PlayAudioButton();

        HidePanel(panelUnlockInfo);
    }

    public void ClickUnlockVideoPanel()
    {
        HidePanel(panelUnlockVideo);
        if (AdsManager.instance != null)
        {
            // If no video is loaded, GameScene loads without storing the unlock, so the video is
            // offered again the next time this mode is chosen.
            if (!AdsManager.instance.ShowRewardedVideo(RewardedVideoCallback))
            {
                Initiate.Fade("GameScene", Data.color, Data.fadeMultiplier);
            }
        }
        else
        {
            Initiate.Fade("GameScene", Data.color, Data.fadeMultiplier);
        }
    }

    /// <summary>
    /// Called from AdsManager's reward event; closing the video without a reward never reaches
    /// this, so the player stays on this screen.
    /// </summary>
    private void RewardedVideoCallback(Reward reward)
    {
        Storage.SetModeUnlock(Data.mode, true);
        Initiate.Fade("GameScene", Data.color, Data.fadeMultiplier);
    }

    public void CloseUnlockVideoPanel()
    {
        HidePanel(panelUnlockVideo);
    }

    /// <summary>
    /// Plays ScaleOut on the info panel's Inner child, then deactivates the panel after that clip's
    /// length.
    /// </summary>
    private IEnumerator HideUnlockInfoPanelRoutine()
    {
        Animation anim = panelUnlockInfo.transform.Find("Inner").GetComponent<Animation>();
        AnimationState state = anim.PlayQueued("ScaleOut");
        yield return new WaitForSeconds(state.length);
        panelUnlockInfo.SetActive(false);
    }

    /// <summary>
    /// Returns the English key unchanged when there is no LocalizationManager.
    /// </summary>
    private string Localize(string str)
    {
        if (LocalizationManager.instance != null)
        {
            return LocalizationManager.instance.Localized(str);
        }
        return str;
    }

    public void PlayAudioButton()
    {
        if (AudioManager.instance != null)
        {
            AudioManager.instance.PlayOneShot(audioButton);
        }
    }

    private void ShowPanel(GameObject panel)
    {
        panel.SetActive(true);
        Transform inner = panel.transform.Find("Inner");
        if (inner != null)
        {
            Animation anim = inner.GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play("ScaleIn");
            }
        }
    }

    private void HidePanel(GameObject panel)
    {
        StartCoroutine(HidePanelRoutine(panel));
    }

    private IEnumerator HidePanelRoutine(GameObject panel)
    {
        yield return null;
        // The panel is deactivated only after the ScaleOut clip's length; if Inner or its
        // Animation is missing, it is deactivated right after the one-frame wait.
        Transform inner = panel.transform.Find("Inner");
        if (inner != null)
        {
            Animation anim = inner.GetComponent<Animation>();
            if (anim != null)
            {
                // PlayQueued starts ScaleOut only once any animation already playing there, such
                // as ScaleIn, has finished.
                AnimationState state = anim.PlayQueued("ScaleOut");
                yield return new WaitForSeconds(state.length);
            }
        }
        panel.SetActive(false);
    }
}
