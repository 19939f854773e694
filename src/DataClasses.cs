/// <summary>
/// Storage builds its keys from these names; all counts every match.
/// </summary>
public enum GameMode
{
    easy,
    medium,
    hard,
    extreme,
    player,
    all
}

/// <summary>
/// Data calls the other side opponent and GameManager calls it pc: one side under two names.
/// </summary>
public enum GamePlayer
{
    player,
    pc,
    /// <summary>
    /// Sharing pc's value 1 makes opponent == pc true, and a switch cannot have separate case
    /// labels for both.
    /// </summary>
    opponent = pc
}

public enum AchievementType
{
    games,
    victory
}

public class Achievement
{
    public int id;
    public string title;
    public string description;
    public AchievementType type;
    public GameMode mode;
    public int value;
    public string externalId;

    /// <summary>
    /// iosId and androidId are optional; only the one for the running platform is kept.
    /// </summary>
    public Achievement(int id, string title, string description, AchievementType type, GameMode mode, int value,string iosId=null,string androidId=null)
    {
        this.title = title;
        this.description = description;
        this.id = id;
        this.type = type;
        this.mode = mode;
        this.value = value;
        // The iOS id is used on iPhone and macOS players and the Android id on Android. Anywhere
        // else, including the Unity editor, whose RuntimePlatform values match neither branch, the
        // id is null.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
        {
            this.externalId = iosId;
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            this.externalId = androidId;
        }
        else
        {
            this.externalId = null;
        }
    }
}

public class Leaderboard
{
    public string externalId;

    /// <summary>
    /// Uses the same platform choice as Achievement; an id that is not passed leaves externalId
    /// null on that platform.
    /// </summary>
    public Leaderboard(string iosId = null, string androidId = null)
    {

        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
        {
            this.externalId = iosId;
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            this.externalId = androidId;
        }
        else
        {
            this.externalId = null;
        }
    }
}
