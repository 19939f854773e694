/*
 * Keeps one wrapper, lasting across scenes, around Unity's Social API. It covers sign-in,
 * achievement progress, score reports and the platform's achievement and leaderboard screens.
 * Start signs in automatically only when Storage records that the last attempt succeeded, and
 * every sign-in result is written back to Storage. Reports are skipped until a successful sign-in
 * sets isInitialized. The UI methods sign in first when needed and open their screen only if that
 * succeeds.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterManager : MonoBehaviour
{
    public static GameCenterManager instance = null;

    /// <summary>
    /// Set to true by a successful sign-in; nothing here sets it back to false.
    /// </summary>
    private bool isInitialized;

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitializeGameCenter();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void InitializeGameCenter()
    {
        if (Storage.GetGameCenter())
        {
            AuthGameCenter();
        }
    }

    public void AuthGameCenter(Action<bool> callback = null)
    {
        Social.localUser.Authenticate(success => {
            if (success)
            {
                isInitialized = true;
                Debug.Log("Authentication successful");
                string userInfo = "Username: " + Social.localUser.userName +
                                  "\nUser ID: " + Social.localUser.id +
                                  "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
                // Storing the result lets InitializeGameCenter on the next launch skip automatic
                // sign-in after a failure.
                Storage.SetGameCenter(true);
                if (callback != null)
                    callback(true);
            }
            else
            {
                Debug.Log("Authentication failed");
                Storage.SetGameCenter(false);
                if (callback != null)
                    callback(false);
            }
        });
    }

    public void ReportProgress(string achievementID, double progress)
    {
        // Progress reported before sign-in succeeds is dropped, not queued.
        if (!isInitialized)
        {
            return;
        }

        Social.ReportProgress(achievementID, progress, result => {
            if (result)
            {
                Debug.Log("Successfully reported progress");
            }
            else
            {
                Debug.Log("Failed to report progress");
            }
        });
    }

    public void ReportScore(string leaderboardID, long score)
    {
        if (!isInitialized)
        {
            return;
        }

        Social.ReportScore(score, leaderboardID, success => {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }

    public void ShowAchievementsUI()
    {
        if (isInitialized)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // Passing the callback delays opening the screen until the asynchronous sign-in
            // reports success; on failure nothing opens.
            AuthGameCenter(ShowAchievementsUICallback);
        }
    }

    public void ShowAchievementsUICallback(bool success)
    {
        if (success)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboardUI()
    {
        if (isInitialized)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            AuthGameCenter(ShowLeaderboardUICallback);
        }
    }

    public void ShowLeaderboardUICallback(bool success)
    {
        if (success)
        {
            Social.ShowLeaderboardUI();
        }
    }
}
