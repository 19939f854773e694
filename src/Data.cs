/*
 * Holds the game's global state and fixed tables as static fields: the selected mode, the last
 * winner, who starts, in-app product ids, the fade colour and speed, and the achievement,
 * mode-unlock and leaderboard tables. The static constructor runs on first access to any member,
 * picks the starter at random and builds the tables. Other classes read and write these fields
 * directly, so a value set in one scene is still seen in the next while the app runs.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Data
{
    static Data()
    {
        // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1 for an even
        // chance. The result replaces starter's field initializer, because initializers run before
        // this body.
        starter = (UnityEngine.Random.Range(0, 2) == 0) ? GamePlayer.player : GamePlayer.opponent;

        // Medium, hard and extreme each need 5 wins in the mode below, and player needs 10 games
        // counted under all. Easy maps to null, so modes[GameMode.easy] returns null rather than
        // throwing. GameMode.all has no key, so indexing it throws KeyNotFoundException.
        modes = new Dictionary<GameMode, Achievement>
        {
            { GameMode.easy, null},
            { GameMode.medium, new Achievement(0,"UNLOCK MEDIUM MODE","WIN {0} GAMES IN EASY MODE TO UNLOCK",AchievementType.victory,GameMode.easy,5)},
            { GameMode.hard, new Achievement(1,"UNLOCK HARD MODE","WIN {0} GAMES IN MEDIUM MODE TO UNLOCK",AchievementType.victory,GameMode.medium,5)},
            { GameMode.extreme, new Achievement(2,"UNLOCK EXTREME MODE","WIN {0} GAMES IN HARD MODE TO UNLOCK",AchievementType.victory,GameMode.hard,5)},
            { GameMode.player, new Achievement(3,"UNLOCK PLAYER MODE","PLAY {0} GAMES IN ANY MODE TO UNLOCK",AchievementType.games,GameMode.all,10)},
        };

        // Ids 0 to 23 run in list order, so each id equals its index. Ids 0 to 3 repeat the
        // targets in modes. Storage keys unlocks by id, so renumbering would attach saved unlocks
        // to other entries. No entry passes platform ids, so every externalId here is null.
        achievements = new List<Achievement>
        {
            new Achievement(0,"UNLOCK MEDIUM MODE","WIN {0} GAMES IN EASY MODE",AchievementType.victory,GameMode.easy,5),
            new Achievement(1,"UNLOCK HARD MODE","WIN {0} GAMES IN MEDIUM MODE",AchievementType.victory,GameMode.medium,5),
            new Achievement(2,"UNLOCK EXTREME MODE","WIN {0} GAMES IN HARD MODE",AchievementType.victory,GameMode.hard,5),
            new Achievement(3,"UNLOCK PLAYER MODE","PLAY {0} GAMES IN ANY MODE",AchievementType.games,GameMode.all,10),

            new Achievement(4,"PLAY {0} GAMES","PLAY {0} GAMES IN ANY MODE",AchievementType.games,GameMode.all,25),
            new Achievement(5,"PLAY {0} GAMES","PLAY {0} GAMES IN ANY MODE",AchievementType.games,GameMode.all,50),
            new Achievement(6,"PLAY {0} GAMES","PLAY {0} GAMES IN ANY MODE",AchievementType.games,GameMode.all,100),

            new Achievement(7,"WIN {0} GAMES","WIN {0} GAMES IN EASY MODE",AchievementType.victory,GameMode.easy,10),
            new Achievement(8,"WIN {0} GAMES","WIN {0} GAMES IN EASY MODE",AchievementType.victory,GameMode.easy,25),
            new Achievement(9,"WIN {0} GAMES","WIN {0} GAMES IN EASY MODE",AchievementType.victory,GameMode.easy,50),

            new Achievement(10,"WIN {0} GAMES","WIN {0} GAMES IN MEDIUM MODE",AchievementType.victory,GameMode.medium,10),
            new Achievement(11,"WIN {0} GAMES","WIN {0} GAMES IN MEDIUM MODE",AchievementType.victory,GameMode.medium,25),
            new Achievement(12,"WIN {0} GAMES","WIN {0} GAMES IN MEDIUM MODE",AchievementType.victory,GameMode.medium,50),

            new Achievement(13,"WIN {0} GAMES","WIN {0} GAMES IN HARD MODE",AchievementType.victory,GameMode.hard,10),
            new Achievement(14,"WIN {0} GAMES","WIN {0} GAMES IN HARD MODE",AchievementType.victory,GameMode.hard,25),
            new Achievement(15,"WIN {0} GAMES","WIN {0} GAMES IN HARD MODE",AchievementType.victory,GameMode.hard,50),

            new Achievement(16,"WIN {0} GAMES","WIN {0} GAMES IN EXTREME MODE",AchievementType.victory,GameMode.extreme,3),
            new Achievement(17,"WIN {0} GAMES","WIN {0} GAMES IN EXTREME MODE",AchievementType.victory,GameMode.extreme,10),
            new Achievement(18,"WIN {0} GAMES","WIN {0} GAMES IN EXTREME MODE",AchievementType.victory,GameMode.extreme,25),
            new Achievement(19,"WIN {0} GAMES","WIN {0} GAMES IN EXTREME MODE",AchievementType.victory,GameMode.extreme,50),

            new Achievement(20,"WIN {0} GAMES","WIN {0} GAMES IN PLAYER MODE",AchievementType.victory,GameMode.player,3),
            new Achievement(21,"WIN {0} GAMES","WIN {0} GAMES IN PLAYER MODE",AchievementType.victory,GameMode.player,10),
            new Achievement(22,"WIN {0} GAMES","WIN {0} GAMES IN PLAYER MODE",AchievementType.victory,GameMode.player,25),
            new Achievement(23,"WIN {0} GAMES","WIN {0} GAMES IN PLAYER MODE",AchievementType.victory,GameMode.player,50),
        };

        // The first argument is the iOS id and the second is the Android id, so on iOS and macOS
        // players externalId is best_score.
        leaderboards = new List<Leaderboard>
        {
            new Leaderboard("best_score","YOUR_ANDROID_LEADERBOARD_ID"),
        };
    }

    public static GameMode mode = GameMode.easy;
    public static GamePlayer winner = GamePlayer.opponent, starter = GamePlayer.player;

    public static string ProductPrefix = "com.ixvinor.pearlgame.";
    /// <summary>
    /// The noads entry matches the product id that SettingsManager buys and checks in BuyCallback.
    /// </summary>
    public static string[] ProductsNonConsumable = new string[] { "noads" };

    /// <summary>
    /// Channels 1, 4 and 23 of 255 at full alpha give a near-black blue, which SettingsManager
    /// passes to Initiate.Fade.
    /// </summary>
    public static Color color = new Color(1f / 255f, 4f / 255f, 23f / 255f, 255f / 255f);
    public static float fadeMultiplier = 3f;

    public static List<Achievement> achievements;
    public static List<Leaderboard> leaderboards;
    public static Dictionary<GameMode, Achievement> modes;
}
