/*
 * Persists settings and play statistics through ZPlayerPrefs, which the static constructor
 * initializes before any member runs. Flags are stored as 1 or 0 and read as true only when
 * exactly 1. Counters are kept per GameMode under a prefix plus the enum name, such as games_hard.
 * Every setter saves right away.
 */
using UnityEngine;

public static class Storage
{
    static Storage()
    {
        ZPlayerPrefs.Initialize("preferences_unity_game", "salt_preferences_unity_game");
    }

    public static void SetNoAds(bool noAds)
    {
        ZPlayerPrefs.SetInt("noads", (noAds ? 1 : 0));
        ZPlayerPrefs.Save();
    }

    public static bool GetNoAds()
    {
        return (ZPlayerPrefs.GetInt("noads") == 1) ? true : false;
    }

    public static bool GetNoShowTutorial()
    {
        return (ZPlayerPrefs.GetInt("tutorial") == 1) ? true : false;
    }

    /// <summary>
    /// The value passed here is the one GetNoShowTutorial later returns: true stores 1.
    /// </summary>
    public static void SetNoShowTutorial(bool showTutorial)
    {
        ZPlayerPrefs.SetInt("tutorial", (showTutorial ? 1 : 0));
        ZPlayerPrefs.Save();
    }

    public static void SetNoMusic(bool noMusic)
    {
        ZPlayerPrefs.SetInt("nomusic", (noMusic ? 1 : 0));
        ZPlayerPrefs.Save();
    }

    public static bool GetNoMusic()
    {
        return (ZPlayerPrefs.GetInt("nomusic") == 1) ? true : false;
    }

    public static void SetModeUnlock(GameMode mode,bool unlock)
    {
        // Keys come from the enum member name, so renaming a GameMode member changes its unlock,
        // game, victory and defeat keys, and values stored under the old name are no longer read.
        ZPlayerPrefs.SetInt("unlock_" + mode.ToString(), (unlock ? 1 : 0));
        ZPlayerPrefs.Save();
    }

    public static bool GetModeUnlock(GameMode mode)
    {
        return (ZPlayerPrefs.GetInt("unlock_" + mode.ToString()) == 1) ? true : false;
    }

    public static void AddGame(GameMode mode)
    {
        // Reads, then writes: a stored 4 becomes 5. GameMode.all has its own key here and is not
        // summed from the other modes.
        ZPlayerPrefs.SetInt("games_" + mode.ToString(), GetGames(mode)+1);
        ZPlayerPrefs.Save();
    }

    public static int GetGames(GameMode mode)
    {
        return ZPlayerPrefs.GetInt("games_" + mode.ToString());
    }

    public static void AddVictory(GameMode mode)
    {
        ZPlayerPrefs.SetInt("victory_" + mode.ToString(), GetVictory(mode) + 1);
        ZPlayerPrefs.Save();
    }

    public static int GetVictory(GameMode mode)
    {
        return ZPlayerPrefs.GetInt("victory_" + mode.ToString());
    }

    public static void AddDefeat(GameMode mode)
    {
        ZPlayerPrefs.SetInt("defeat_" + mode.ToString(), GetDefeat(mode) + 1);
        ZPlayerPrefs.Save();
    }

    public static int GetDefeat(GameMode mode)
    {
        return ZPlayerPrefs.GetInt("defeat_" + mode.ToString());
    }

    public static bool GetAchievementUnlock(int id)
    {
        // The key is built from the achievement id: id 7 in Data.achievements reads achievement_7.
        return (ZPlayerPrefs.GetInt("achievement_" + id) == 1) ? true : false;
    }

    public static void SetAchievementUnlock(int id,bool unlock)
    {
        ZPlayerPrefs.SetInt("achievement_" + id, (unlock?1:0));
        ZPlayerPrefs.Save();
    }

    public static bool GetGameCenter()
    {
        return (ZPlayerPrefs.GetInt("gamecenter") == 1) ? true : false;
    }

    public static void SetGameCenter(bool init)
    {
        ZPlayerPrefs.SetInt("gamecenter", (init ? 1 : 0));
        ZPlayerPrefs.Save();
    }
}
