/*
 * Drives the game as a player would, one test per job: each test begins in the fresh MainScene
 * that GameTest's constructor loads, puts any state it needs straight into Storage or Data, taps
 * named buttons and advances Host time, then checks the Screen text, the console Output and stored
 * values. The UNITY_PLATFORM variable chooses the platform and UnityPurchasing.approve decides
 * purchases, and Dispose resets both. Restart quits and reloads MainScene without deleting
 * PlayerPrefs, so tests use it to check what survives a second start.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// One test for each job in JOBS.md, numbered as there.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Job01_StartPlaysMusicShowsTheBannerInitializesTheStoreAndSignsInOnlyAfterAnEarlierSignIn()
    {
        Assert.True(AudioManager.instance.IsPlaying());
        Assert.Contains("Banner ad shown", Output);
        Assert.Contains("OnInitialized: PASS", Output);
        // A fresh save holds no earlier sign-in, so the first start must not try to authenticate.
        Assert.DoesNotContain("Authentication", Output);

        Storage.SetGameCenter(true);
        // Restart keeps PlayerPrefs, so the second start reads the stored sign-in flag and
        // authenticates.
        Restart();

        Assert.Contains("Authentication successful", Output);
    }

    [Fact]
    public void Job02_MusicTurnedOffStaysOffAtTheNextStart()
    {
        Tap("Music");
        Assert.False(AudioManager.instance.IsPlaying());

        Restart();

        Assert.False(AudioManager.instance.IsPlaying());
        Assert.Contains("[Music] (off)", Screen);
        Tap("Music");
        Assert.True(AudioManager.instance.IsPlaying());
    }

    [Fact]
    public void Job03_AFadeShowsItsSceneAndDropsTapsMadeWhileItRuns()
    {
        // This Tap has no Host.Run, so after 0.2 s the fade to ChoiceScene is still running;
        // Settings is still active and tappable, but the game must ignore it.
        Assert.True(Scenes.Tap("Play"));
        Host.Run(0.2f);
        Tap("Settings");

        Assert.Equal("ChoiceScene", Host.scene);
        // After the second of time from Tap, the fade has ended and its Fader object is gone.
        Assert.Null(GameObject.Find("Fader"));
        Tap("Back");
        Assert.Equal("MainScene", Host.scene);
    }

    [Fact]
    public void Job04_LockedModesShowTheirRequirementAndProgress()
    {
        // Three easy wins give progress but stay below Medium's five, so Medium shows 3/5.
        AddVictories(GameMode.easy, 3);
        Tap("Play");
        Assert.Contains("[Easy]\n[Medium] (off)\n[Hard] (off)\n[Extreme] (off)\n[TwoPlayers] (off)\n", Screen);

        Tap("Medium");
        Assert.Contains("UnlockTitle: WIN 5 GAMES IN EASY MODE TO UNLOCK\nUnlockScore: 3/5\n", Screen);
        Tap("CloseInfo");
        Assert.DoesNotContain("UnlockTitle", Screen);

        // TwoPlayers counts games in all modes, and none were played, so its progress is 0/10.
        Tap("TwoPlayers");
        Assert.Contains("UnlockTitle: PLAY 10 GAMES IN ALL MODE TO UNLOCK\nUnlockScore: 0/10\n", Screen);
        // A tap on a locked mode only opens the info panel and never leaves ChoiceScene.
        Assert.Equal("ChoiceScene", Host.scene);
    }

    [Fact]
    public void Job05_AnEarnedModeIsStoredAfterTheRewardedVideoAndNotAfterClosingThePanel()
    {
        // Five easy wins meet Medium's requirement, so a tap on Medium opens the video panel
        // instead of the requirement.
        AddVictories(GameMode.easy, 5);
        Tap("Play");
        Tap("Medium");
        // Closing the panel must store no unlock and leave no WatchVideo button showing.
        Tap("CloseVideo");
        Assert.DoesNotContain("[WatchVideo]", Screen);
        Assert.False(Storage.GetModeUnlock(GameMode.medium));

        Tap("Medium");
        Tap("WatchVideo");

        Assert.Contains("Rewarded video shown", Output);
        Assert.True(Storage.GetModeUnlock(GameMode.medium));
        // After the video the unlock is stored and the match starts at once.
        Assert.Equal("GameScene", Host.scene);
    }

    [Fact]
    public void Job06_AMatchAgainstThePcEndsInGameoverAndTheTutorialComesOnlyBeforeTheFirst()
    {
        // A fixed starter makes the opening text predictable, since the test asserts YOU START.
        Data.starter = GamePlayer.player;
        Tap("Play");
        Tap("Easy");
        Tap("CloseTutorial");
        Assert.Contains("StartText: YOU START", Screen);
        Host.Run(3);

        PlayMatch();

        // The test does not fix the winner, so the expected text follows Data.winner.
        Assert.Contains(Data.winner == GamePlayer.player ? "TextGameover: YOU WIN" : "TextGameover: YOU LOSE", Screen);
        Tap("Replay");
        // On a fresh save the tutorial comes before the first match, and Replay must not show it
        // again.
        Assert.DoesNotContain("[CloseTutorial]", Screen);

        // The PC takes its pearls in an order where the last may also stay last.
        bool kept = false;
        // Shuffle is random, so the test allows up to 100 tries; a shuffle that never leaves the
        // last element in place fails every try. Under a uniform shuffle each try keeps it with
        // chance 1/4, so all 100 fail with chance (3/4)^100, about 3e-13.
        for (int i = 0; i < 100 && !kept; i++)
        {
            int[] order = { 0, 1, 2, 3 };
            GameManager.Shuffle(order);
            kept = order[3] == 3;
        }
        Assert.True(kept);
    }

    [Fact]
    public void Job07_ATwoPlayerMatchEndsWhenAPlayerLeavesOnePearl()
    {
        // The unlock and the disabled tutorial are stored directly, so one tap on TwoPlayers
        // starts the match.
        Storage.SetModeUnlock(GameMode.player, true);
        Storage.SetNoShowTutorial(true);
        Data.starter = GamePlayer.player;
        Tap("Play");
        Tap("TwoPlayers");
        Assert.Contains("StartText: PLAYER 1 STARTS", Screen);
        Host.Run(3);

        // Player 1 clears row 3 and ends the turn; player 2 then has row 2, whose Pearl2-4 must
        // still be listed after the three seconds of turn change.
        Take(3);
        Tap("EndTurn");
        Assert.Contains("TextPlayer: PLAYER 2 TURN", Screen);
        Host.Run(3);
        Assert.Contains("[Pearl2-4]\n", Screen);
        Take(2);
        Tap("EndTurn");
        // Player 1 takes from row 1 in two steps of the same turn; after Take(1, 1) and one
        // second, with no EndTurn, the match must be over and won by player 1.
        Take(1, 2);
        Assert.Contains("TextPlayer: PLAYER 1 TURN", Screen);
        Take(1, 1);
        Host.Run(1);

        Assert.Equal("GameoverScene", Host.scene);
        Assert.Contains("TextGameover: PLAYER 1 WIN", Screen);
    }

    [Fact]
    public void Job08_ThePcAnswersABoardOnlyTheTableCoversWithTheStoredMoveOnTheRealRow()
    {
        // Sorted {3, 5, 7}: data.json takes 1 from index 0, the row of 3.
        Move move = PcAI.MovePC(GameMode.extreme, new[] { 0, 3, 5, 7 });

        // Row 1, not 0: the move found at index 0 of the sorted rows maps back to the board as
        // given, where the 3 sits at index 1.
        Assert.Equal(1, move.row);
        Assert.Equal(1, move.count);
    }

    [Fact]
    public void Job09_GameoverCountsTheMatchShowsEachNewAchievementInTurnAndReportsTheScore()
    {
        // The Leaderboard tap signs in first (see Job13), so the gameover scene can report the
        // score.
        Tap("Leaderboard");
        // Nine earlier easy wins make this one the tenth, which reaches both Medium's 5-win unlock
        // and the 10-win achievement, so two new achievements are shown one after another.
        AddVictories(GameMode.easy, 9);
        Data.mode = GameMode.easy;
        Data.winner = GamePlayer.player;

        // Loading GameoverScene with Data.mode and Data.winner set counts one match: a game and a
        // win in easy and in all.
        Load("GameoverScene");

        Assert.Contains("TextGameover: YOU WIN\nImageGameover: Win\n", Screen);
        Assert.Equal(1, Storage.GetGames(GameMode.easy));
        Assert.Equal(1, Storage.GetGames(GameMode.all));
        Assert.Equal(10, Storage.GetVictory(GameMode.easy));
        // The all-mode win count is 1, not 10, because AddVictories touched only easy, while the
        // gameover scene adds to both.
        Assert.Equal(1, Storage.GetVictory(GameMode.all));
        Assert.Contains("Title: UNLOCK MEDIUM MODE\nDescription: WIN 5 GAMES IN EASY MODE\nScore: 5/5\n", Screen);
        Assert.DoesNotContain("WIN 10 GAMES", Screen);
        // After 3.6 s the first achievement panel has given way to the second.
        Host.Run(3.6f);
        Assert.Contains("Title: WIN 10 GAMES\nDescription: WIN 10 GAMES IN EASY MODE\nScore: 10/10\n", Screen);
        Assert.DoesNotContain("UNLOCK MEDIUM MODE", Screen);
        Assert.True(Storage.GetAchievementUnlock(7));
        Assert.False(Storage.GetAchievementUnlock(8));
        Assert.Contains("Reported score successfully", Output);
        Tap("Main");
        Tap("Leaderboard");
        // The leaderboard printout, the last output, must show 1 as the score reported at
        // gameover.
        Assert.EndsWith("best_score: 1\n", Output);
    }

    [Fact]
    public void Job10_TheAchievementListShowsCappedProgressAndTheStoredOnes()
    {
        // Twelve games in all reach the 10-game unlock, shown capped at 10/10, and stand at 12/25
        // toward the next.
        for (int i = 0; i < 12; i++)
        {
            Storage.AddGame(GameMode.all);
        }
        Storage.SetAchievementUnlock(3, true);

        Tap("Achievements");

        // The list has 24 achievements, each with one Score line.
        Assert.Equal(24, Count(Screen, "Score: "));
        Assert.Contains("Title: UNLOCK PLAYER MODE\nDescription: PLAY 10 GAMES IN ANY MODE\nScore: 10/10\nImage: Games\nPanelCompleted: COMPLETED\nTitle: PLAY 25 GAMES\nDescription: PLAY 25 GAMES IN ANY MODE\nScore: 12/25\nImage: Games\nTitle:", Screen);
        Assert.Equal(1, Count(Screen, "COMPLETED"));
    }

    [Fact]
    public void Job11_SettingsOpenTheirPagesShareAndRestoreOnApplePlatformsOnly()
    {
        Tap("Settings");
        // Each settings button is tapped once on the default test platform, which the game reports
        // as LinuxPlayer.
        foreach (string button in new[] { "Rate", "Facebook", "Instagram", "SaveMe", "Share", "Restore" })
        {
            Tap(button);
        }

        Assert.Contains("Review requested", Output);
        Assert.Contains("Opening https://www.facebook.com/", Output);
        Assert.Contains("Opening https://www.instagram.com/", Output);
        Assert.Contains("Opening itms-apps:", Output);
        Assert.Contains(Output.Split('\n'), line => line.StartsWith("Sharing: ") && line.Contains(" - https://itunes.apple.com/"));
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Output);
        // The Restore tap reads UNITY_PLATFORM at once, but the button's absence on Android only
        // shows after SettingsScene is loaded again.
        SetPlatform("IPhonePlayer");
        Tap("Restore");
        Assert.Contains("RestorePurchases continuing: True", Output);
        SetPlatform("Android");
        Load("SettingsScene");
        Assert.DoesNotContain("[Restore]", Screen);
    }

    [Fact]
    public void Job12_RemoveAdsChangesNothingWhenRefusedAndWhenApprovedOffersNoMoreAds()
    {
        // UnityPurchasing.approve starts false, and Dispose resets it, so this first purchase
        // fails and stores nothing.
        Tap("RemoveAds");
        Assert.Contains("OnPurchaseFailed", Output);
        Assert.False(Storage.GetNoAds());

        UnityPurchasing.approve = true;
        Tap("RemoveAds");
        Assert.True(Storage.GetNoAds());

        SetPlatform("Android");
        Storage.SetNoShowTutorial(true);
        AddVictories(GameMode.easy, 5);
        Tap("Play");
        Tap("Medium");
        // With ads removed, a tap on an earned Medium stores the unlock at once, with no
        // WatchVideo step.
        Assert.True(Storage.GetModeUnlock(GameMode.medium));
        Host.Run(3);
        PlayMatch();
        // Job16 shows an interstitial after each match on a phone without the purchase; here none
        // may appear.
        Assert.DoesNotContain("Interstitial ad shown", Output);
    }

    [Fact]
    public void Job13_TheLeaderboardAndAchievementsSignInOnceAndShowWhatWasReported()
    {
        Tap("Leaderboard");
        Assert.Contains("Authentication successful", Output);
        Assert.Contains("Leaderboards reported", Output);
        Assert.True(Storage.GetGameCenter());

        Tap("Achievements");
        // The Leaderboard tap already signed in, so the achievements screen must not authenticate
        // again.
        Tap("GameCenter");

        Assert.Contains("Achievements reported", Output);
        Assert.Equal(1, Count(Output, "Authentication successful"));
    }

    [Fact]
    public void Job14_TextsAreItalianWithAnItalianSystemLanguage()
    {
        // Restart lets the new LANG take effect; Dispose sets it back to C.UTF-8 for the next
        // test.
        Environment.SetEnvironmentVariable("LANG", "it_IT.UTF-8");
        Restart();
        Assert.Contains("Title: MENU PRINCIPALE", Screen);
        Storage.SetNoShowTutorial(true);
        Data.starter = GamePlayer.player;

        Tap("Play");
        Assert.Contains("Title: SCEGLI LA MODALITÀ", Screen);
        Tap("Easy");
        Assert.Contains("TextPlayer: TOCCA A TE", Screen);
        Assert.Contains("StartText: INIZI TU", Screen);
        Data.winner = GamePlayer.player;
        Load("GameoverScene");
        Assert.Contains("TextGameover: HAI VINTO", Screen);
        // A key with no translation comes back unchanged.
        Assert.Equal("NO SUCH KEY", LocalizationManager.instance.Localized("NO SUCH KEY"));
    }

    [Fact]
    public void Job15_SavedDataSurvivesARestartAndIsStoredEncrypted()
    {
        Tap("Music");
        Storage.AddVictory(GameMode.hard);
        Storage.SetModeUnlock(GameMode.extreme, true);
        Storage.SetNoShowTutorial(true);
        Storage.SetNoAds(true);

        Restart();

        Assert.Contains("[Music] (off)", Screen);
        Assert.Equal(1, Storage.GetVictory(GameMode.hard));
        Assert.True(Storage.GetModeUnlock(GameMode.extreme));
        Assert.True(Storage.GetNoShowTutorial());
        Assert.True(Storage.GetNoAds());
        // The prefs file lies under the per-process folder that GameTest sets as XDG_CONFIG_HOME;
        // none of the plain key words may appear in it.
        string saved = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "unity-stand-in", "playerprefs.json"));
        foreach (string key in new[] { "nomusic", "victory", "unlock", "tutorial", "noads" })
        {
            Assert.DoesNotContain(key, saved);
        }
    }

    [Fact]
    public void Job16_AnInterstitialIsShownAfterEachMatchOnAPhoneAndAdsAreDestroyedOnQuit()
    {
        SetPlatform("IPhonePlayer");
        Storage.SetNoShowTutorial(true);
        Tap("Play");
        Tap("Easy");
        Host.Run(3);
        PlayMatch();
        // Count, not Contains, because each match must add exactly one interstitial.
        Assert.Equal(1, Count(Output, "Interstitial ad shown"));

        Tap("Replay");
        Host.Run(3);
        PlayMatch();
        Assert.Equal(2, Count(Output, "Interstitial ad shown"));

        // Only output written after Quit is checked, so messages from earlier cannot satisfy the
        // destroy asserts.
        int before = Output.Length;
        Host.Quit();
        Assert.Contains("Banner ad destroyed", Output.Substring(before));
        Assert.Contains("Interstitial ad destroyed", Output.Substring(before));
    }
}
