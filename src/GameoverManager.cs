/*
 * Shows the result of the match that the game scene left in Data.mode and Data.winner, and plays a
 * victory or defeat sound. It records the game in Storage for both that mode and the GameMode.all
 * totals. It then checks each still-locked achievement against the new counts, unlocks any that
 * are reached, and reports progress and total victories to GameCenterManager when present. Newly
 * unlocked achievements are shown one at a time. The public Load methods fade to other scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameoverManager : MonoBehaviour
{
    public GameObject achievementPrefab;
    public Sprite gamesSprite;
    public Sprite victorySprite;
    public Sprite spriteVictory;
    public Sprite spriteDefeat;
    public Text textGameover;
    public Image imageGameover;
    public AudioClip audioAchievement;
    public AudioClip audioVictory;
    public AudioClip audioDefeat;
    public AudioClip audioButton;

    GameMode mode;
    GamePlayer winner;
    /// <summary>
    /// Filled by ReportScore and read by ShowAchievements, so ReportScore must run first.
    /// </summary>
    List<Achievement> unlockedAchievements;

    // Use this for initialization
    void Start()
    {
        mode = Data.mode;
        winner = Data.winner;
        unlockedAchievements = new List<Achievement>();
        SetUI();
        StartCoroutine(SetAudio());
        ReportScore();
    }

    IEnumerator SetAudio()
    {
        yield return new WaitForSeconds(0.1f);

        // In two-player mode a human always wins, so the victory sound plays regardless of the
        // stored winner.
        if (this.winner == GamePlayer.player || !IsPcMode()) {
            if (AudioManager.instance != null) {
                AudioManager.instance.PlayOneShot(audioVictory);
            }
        } else {
            if (AudioManager.instance != null) {
                AudioManager.instance.PlayOneShot(audioDefeat);
            }
        }
    }

    void SetUI()
    {
        if (this.winner == GamePlayer.player) {
            textGameover.text = Localize(IsPcMode() ? "YOU WIN" : "PLAYER 1 WIN");
            imageGameover.sprite = spriteVictory;
        } else {
            if (IsPcMode()) {
                textGameover.text = Localize("YOU LOSE");
                imageGameover.sprite = spriteDefeat;
            } else {
                textGameover.text = Localize("PLAYER 2 WIN");
                imageGameover.sprite = spriteVictory;
            }
        }
    }

    void ReportScore()
    {
        Storage.AddGame(this.mode);
        // Each result is counted twice: once under its mode and once under the overall total.
        Storage.AddGame(GameMode.all); //all
        if (this.winner == GamePlayer.player) {
            Storage.AddVictory(this.mode);
            Storage.AddVictory(GameMode.all); //all
        } else {
            Storage.AddDefeat(this.mode);
            Storage.AddDefeat(GameMode.all); //all
        }

        // obiettivi
        foreach (Achievement achievement in Data.achievements) {
            bool unlocked = Storage.GetAchievementUnlock(achievement.id);
            // Achievements that are already unlocked are skipped entirely, including any progress
            // report.
            if (!unlocked) {
                double value = 0;
                if (achievement.type == AchievementType.games) {
                    value = Storage.GetGames(achievement.mode);
                } else if (achievement.type == AchievementType.victory) {
                    value = Storage.GetVictory(achievement.mode);
                }

                double percentage = 0;
                // A target of 0 or less leaves the percentage at 0, so it never unlocks. For a
                // target of 10, a count of 4 gives 40 and a count of 12 is capped at 100.
                if (achievement.value > 0) {
                    if (value < achievement.value) {
                        percentage = value / achievement.value * 100;
                    } else {
                        percentage = 100;
                    }
                }

                if (percentage >= 100) {
                    Storage.SetAchievementUnlock(achievement.id, true);
                    unlockedAchievements.Add(achievement);
                }

                // Progress is reported even below 100, and only for achievements that have an
                // external id.
                if (GameCenterManager.instance != null && achievement.externalId != null) {
                    GameCenterManager.instance.ReportProgress(achievement.externalId, percentage);
                }
            }
        }

        // leaderboard
        foreach (Leaderboard leaderboard in Data.leaderboards) {
            if (GameCenterManager.instance != null && leaderboard.externalId != null) {
                // Every leaderboard receives the same score: total victories across all modes.
                GameCenterManager.instance.ReportScore(leaderboard.externalId, Storage.GetVictory(GameMode.all));
            }
        }

        if (unlockedAchievements.Count > 0) {
            StartCoroutine(ShowAchievements());
        }
    }

    /// <summary>
    /// Each achievement stays on screen for 3 s, followed by a 0.3 s gap, in the order they were
    /// unlocked.
    /// </summary>
    IEnumerator ShowAchievements()
    {
        yield return new WaitForSeconds(0.3f);

        foreach (Achievement achievement in unlockedAchievements) {
            // achievement.value fills the format placeholders of the localized text.
            string title = string.Format(Localize(achievement.title), achievement.value);
            string description = string.Format(Localize(achievement.description), achievement.value);
            string score = "";
            Sprite sprite = null;
            bool completed = false;

            int value = 0;
            if (achievement.type == AchievementType.games) {
                value = Storage.GetGames(achievement.mode);
                sprite = gamesSprite;
            } else if (achievement.type == AchievementType.victory) {
                value = Storage.GetVictory(achievement.mode);
                sprite = victorySprite;
            }

            // The count is capped at the target, so 12 victories against a target of 10 shows
            // 10/10.
            score = (Mathf.Min(value, achievement.value) + "/" + achievement.value);
            // Read back from Storage. ReportScore unlocked every listed achievement, so the
            // Completed panel shows.
            completed = Storage.GetAchievementUnlock(achievement.id);

            GameObject gameObjectAchievement = CreateAchievement(title, description, score, sprite, completed, true);

            if (AudioManager.instance != null) {
                AudioManager.instance.PlayOneShot(audioAchievement);
            }

            yield return new WaitForSeconds(3.0f);

            Destroy(gameObjectAchievement);

            yield return new WaitForSeconds(0.3f);
        }

        yield return null;
    }

    /// <summary>
    /// Needs a scene object named AchievementContainer and prefab children Title, Description,
    /// Score, Image and Completed/PanelCompleted. A missing one makes Find return null and the
    /// property access throw.
    /// </summary>
    GameObject CreateAchievement(string title, string description, string score, Sprite sprite, bool completed, bool animated = false)
    {
        GameObject go = Instantiate(achievementPrefab);
        go.transform.SetParent(GameObject.Find("AchievementContainer").transform);
        // SetParent keeps world scale by default, so local scale and position are reset to sit at
        // the container's origin.
        go.transform.localScale = new Vector3(1, 1, 1);
        go.transform.Find("Title").GetComponent<Text>().text = title;
        go.transform.Find("Description").GetComponent<Text>().text = description;
        go.transform.Find("Score").GetComponent<Text>().text = score;
        go.transform.Find("Image").GetComponent<Image>().sprite = sprite;
        go.transform.localPosition = new Vector3(0, 0, 0);

        if (completed) {
            go.transform.Find("Completed").gameObject.SetActive(true);
            if (animated) {
                go.transform.Find("Completed").Find("PanelCompleted").GetComponent<Animation>().Play();
            }
        }

        return go;
    }

    string Localize(string str)
    {
        if (LocalizationManager.instance != null) {
            return LocalizationManager.instance.Localized(str);
        }
        return str;
    }

    bool IsPcMode()
    {
        return (mode == GameMode.easy ||
               mode == GameMode.medium ||
               mode == GameMode.hard ||
               mode == GameMode.extreme);
    }

    public void LoadGame()
    {
        PlayAudioButton();
        Initiate.Fade("GameScene", Data.color, Data.fadeMultiplier);
    }

    public void LoadMain()
    {
        PlayAudioButton();
        Initiate.Fade("MainScene", Data.color, Data.fadeMultiplier);
    }

    public void LoadMenu()
    {
        PlayAudioButton();
        Initiate.Fade("ChoiceScene", Data.color, Data.fadeMultiplier);
    }

    public void LoadAchievement()
    {
        PlayAudioButton();
        Initiate.Fade("AchievementScene", Data.color, Data.fadeMultiplier);
    }

    public void PlayAudioButton()
    {
        if (AudioManager.instance != null) {
            AudioManager.instance.PlayOneShot(audioButton);
        }
    }
}
