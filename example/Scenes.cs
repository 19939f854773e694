/*
 * Builds each scene's objects in code and keeps a table from tappable objects to the actions a tap
 * runs, which Program drives through Tap and reads back through Screen. Register hands the
 * builders to Host, which calls one when its scene loads. Host collects the components made while
 * a builder runs and sends them Awake only after it returns, so the fields a builder sets after
 * AddComponent are in place by then. Helpers make named objects, labels, buttons, hidden panels
 * and named blank sprites and clips, and the achievement entry is built apart from the scene on
 * each load that needs it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the six scenes that the scripts load, as the engine's loader would: plain GameObjects
/// with the game's components and their fields set. Sprites and clips are blank placeholders with a
/// name. Taps are wired to objects here, as the scenes' buttons would be.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Entries are only added or replaced, never removed, so objects of scenes already unloaded
    /// stay here and Tap must skip them.
    /// </summary>
    static readonly Dictionary<GameObject, Action> taps = new Dictionary<GameObject, Action>();

    public static void Register()
    {
        Host.RegisterScene("MainScene", MainScene);
        Host.RegisterScene("ChoiceScene", ChoiceScene);
        Host.RegisterScene("GameScene", GameScene);
        Host.RegisterScene("GameoverScene", GameoverScene);
        Host.RegisterScene("AchievementScene", AchievementScene);
        Host.RegisterScene("SettingsScene", SettingsScene);
    }

    /// <summary>
    /// Runs the handler wired to the active object of that name, whether or not its button is
    /// interactable; false when there is no such object.
    /// </summary>
    public static bool Tap(string name)
    {
        // Goes through the wired objects in the dictionary's order and taps the first one that
        // passes the Object truth test, has the name and is active in the hierarchy, so a button
        // inside a hidden panel gives false until its panel is shown.
        foreach (KeyValuePair<GameObject, Action> tap in taps)
        {
            if (tap.Key && tap.Key.name == name && tap.Key.activeInHierarchy)
            {
                tap.Value();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The scene's name, then each active Text, Button and Image with a sprite, a line each.
    /// </summary>
    public static string Screen()
    {
        // Host.Walk gives active objects depth first in the order of Host's roots, each child
        // right under its parent, so nothing inside an inactive panel is listed.
        StringBuilder screen = new StringBuilder("== " + Host.scene + " ==\n");
        foreach (GameObject go in Host.Walk())
        {
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                screen.Append(go.name + ": " + text.text + "\n");
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                // For example, a button turned off prints as [EndTurn] (off).
                screen.Append("[" + go.name + "]" + (button.interactable ? "" : " (off)") + "\n");
            }
            Image image = go.GetComponent<Image>();
            // An Image whose sprite is unset prints nothing, so the Images made here with
            // AddComponent alone only appear once a sprite is assigned.
            if (image != null && image.sprite != null)
            {
                screen.Append(go.name + ": " + image.sprite.name + "\n");
            }
        }
        return screen.ToString();
    }

    public static void MainScene()
    {
        GameObject audio = Make("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();
        AdsManager ads = Make("AdsManager").AddComponent<AdsManager>();
        // Each ad kind uses the same id for Android and iOS, and all three kinds are switched on.
        ads.androidAppId = ads.iosAppId = "app";
        ads.androidBannerId = ads.iosBannerId = "banner";
        ads.androidInterstitialId = ads.iosInterstitialId = "interstitial";
        ads.androidVideoId = ads.iosVideoId = "video";
        ads.bannerActive = ads.interstitialActive = ads.videoActive = true;
        Make("IapManager").AddComponent<IapManager>();
        Make("GameCenterManager").AddComponent<GameCenterManager>();
        Make("LocalizationManager").AddComponent<LocalizationManager>();

        // The title and the buttons are separate roots; MainManager gets only the button sound and
        // the Music button by field, and the other buttons reach it through taps.
        MainManager main = Make("MainManager").AddComponent<MainManager>();
        main.audioButton = Sound("Button");
        Title("MAIN MENU");
        Tapped("Play", main.LoadGame);
        Tapped("Achievements", main.LoadAchievement);
        Tapped("Settings", main.LoadSettings);
        Tapped("RemoveAds", main.RemoveAds);
        main.buttonMusic = Tapped("Music", main.ToggleMusic);
        Tapped("Leaderboard", main.ShowLeaderboardUI);
    }

    public static void ChoiceScene()
    {
        ChoiceManager choice = Make("ChoiceManager").AddComponent<ChoiceManager>();
        choice.audioButton = Sound("Button");
        Title("CHOOSE MODE");
        // Each mode button gets Icon, Lock and Image children from Mode and is handed to
        // ChoiceManager by field.
        choice.buttonEasyMode = Mode("Easy", choice.OneVsPcEasy);
        choice.buttonMediumMode = Mode("Medium", choice.OneVsPcMedium);
        choice.buttonHardMode = Mode("Hard", choice.OneVsPcHard);
        choice.buttonExtremeMode = Mode("Extreme", choice.OneVsPcExtreme);
        choice.buttonPlayerMode = Mode("TwoPlayers", choice.OneVsOne);
        Tapped("Back", choice.LoadMainMenu);

        GameObject inner;
        // Panel returns the hidden panel and gives its Inner child through inner, so the labels
        // and close buttons go under Inner; inner is then reused for the second panel.
        choice.panelUnlockInfo = Panel("UnlockInfo", out inner);
        choice.textTitleUnlockInfo = Label("UnlockTitle", "", inner);
        choice.textScoreUnlockInfo = Label("UnlockScore", "", inner);
        Tapped("CloseInfo", choice.HideUnlockInfoPanel, inner);
        choice.panelUnlockVideo = Panel("UnlockVideo", out inner);
        Tapped("WatchVideo", choice.ClickUnlockVideoPanel, inner);
        Tapped("CloseVideo", choice.CloseUnlockVideoPanel, inner);
    }

    public static void GameScene()
    {
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        game.spritePlayer1 = Art("Player1");
        game.spritePlayer2 = Art("Player2");
        game.spritePcEasy = Art("PcEasy");
        game.spritePcMedium = Art("PcMedium");
        game.spritePcHard = Art("PcHard");
        game.spritePcExtreme = Art("PcExtreme");
        game.audioPearl = Sound("Pearl");
        game.audioButton = Sound("Button");

        List<Button> pearls = new List<Button>();
        // Pearls per row: 1, 3, 5 and 7, sixteen in all.
        int[] rows = { 1, 3, 5, 7 };
        for (int row = 0; row < rows.Length; row++)
        {
            for (int i = 0; i < rows[row]; i++)
            {
                // Named by row and place, for example Pearl2-4 is the last of row 2's five; it is
                // wired with no handler first because its PearlCtrl must be added to the button's
                // object before Click can take that place.
                Button pearl = Tapped("Pearl" + row + "-" + i, null);
                PearlCtrl ctrl = pearl.gameObject.AddComponent<PearlCtrl>();
                ctrl.row = row;
                taps[pearl.gameObject] = ctrl.Click;
                pearls.Add(pearl);
            }
        }
        // Row by row, so Pearl0-0 is index 0, row 1 takes 1 to 3, row 2 takes 4 to 8 and row 3
        // takes 9 to 15.
        game.pearls = pearls.ToArray();

        game.textPlayer = Label("TextPlayer", "");
        // Player1, Player2 and Turn start with no sprite, so Screen leaves them out until one is
        // set.
        game.imagePlayer1 = Make("Player1").AddComponent<Image>();
        game.imagePlayer2 = Make("Player2").AddComponent<Image>();
        game.imageSprite = Make("Turn").AddComponent<Image>();

        GameObject inner;
        // Start holds a label and an image under its Inner, and Tutorial holds only its close
        // button.
        game.panelStart = Panel("Start", out inner);
        game.textStartTurn = Label("StartText", "", inner);
        game.imageStartSprite = Make("StartImage", inner).AddComponent<Image>();
        game.panelTutorial = Panel("Tutorial", out inner);
        Tapped("CloseTutorial", game.HideTutorialPanel, inner);

        game.buttonEndTurn = Tapped("EndTurn", game.ClickEndTurn);
        // EndTurn carries an Animation of its own besides the button.
        game.buttonEndTurn.gameObject.AddComponent<Animation>();
        Tapped("Home", game.ClickHome);
        Tapped("Help", game.ShowTutorialPanel);
    }

    public static void GameoverScene()
    {
        GameoverManager over = Make("GameoverManager").AddComponent<GameoverManager>();
        // A fresh entry is built each time this scene loads and kept out of it.
        over.achievementPrefab = AchievementPrefab();
        over.gamesSprite = Art("Games");
        over.victorySprite = Art("Victory");
        over.spriteVictory = Art("Win");
        over.spriteDefeat = Art("Lose");
        over.audioAchievement = Sound("Achievement");
        over.audioVictory = Sound("Victory");
        over.audioDefeat = Sound("Defeat");
        over.audioButton = Sound("Button");

        over.textGameover = Label("TextGameover", "");
        over.imageGameover = Make("ImageGameover").AddComponent<Image>();
        // An empty named root; no reference to it is kept here.
        Make("AchievementContainer");
        Tapped("Replay", over.LoadGame);
        Tapped("Menu", over.LoadMenu);
        Tapped("Main", over.LoadMain);
        Tapped("Achievements", over.LoadAchievement);
    }

    public static void AchievementScene()
    {
        AchievementManager list = Make("AchievementManager").AddComponent<AchievementManager>();
        list.achievementPrefab = AchievementPrefab();
        list.gamesSprite = Art("Games");
        list.victorySprite = Art("Victory");
        list.audioButton = Sound("Button");

        Title("ACHIEVEMENTS");
        Make("AchievementContainer");
        Tapped("Back", list.LoadMain);
        // Nothing in the scripts calls ShowAchievementsUI; this button is its caller.
        Tapped("GameCenter", () => GameCenterManager.instance.ShowAchievementsUI());
    }

    public static void SettingsScene()
    {
        SettingsManager settings = Make("SettingsManager").AddComponent<SettingsManager>();
        settings.audioButton = Sound("Button");

        Title("SETTINGS");
        Tapped("Back", settings.LoadMain);
        Tapped("Rate", settings.RateGame);
        Tapped("Facebook", settings.FacebookPage);
        Tapped("Instagram", settings.InstagramPage);
        Tapped("Share", settings.ShareGame);
        // Restore also carries a HideAndroid component on its object.
        Tapped("Restore", settings.RestorePurchases).gameObject.AddComponent<HideAndroid>();
        Tapped("RemoveAds", settings.RemoveAds);
        Tapped("SaveMe", settings.OpenSaveMe);
    }

    /// <summary>
    /// The entry of the achievement list, kept out of the scene.
    /// </summary>
    static GameObject AchievementPrefab()
    {
        GameObject item = Make("Achievement");
        Label("Title", "", item);
        Label("Description", "", item);
        Label("Score", "", item);
        Make("Image", item).AddComponent<Image>();
        GameObject completed = Make("Completed", item);
        // Completed holds the COMPLETED label with its Animation and is turned off, so a new entry
        // starts with it hidden.
        Label("PanelCompleted", "COMPLETED", completed).gameObject.AddComponent<Animation>();
        completed.SetActive(false);
        // Taken out of Host's roots after its children are made, so Host.Walk, and with it Screen,
        // does not reach it, and loads do not destroy it.
        Host.Prefab(item);
        return item;
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Title(string key)
    {
        // The label's text is the key passed in, and LocalizedText is added to the same object;
        // for example Title("SETTINGS") first prints as Title: SETTINGS.
        Label("Title", key).gameObject.AddComponent<LocalizedText>();
    }

    static Button Tapped(string name, Action onTap, GameObject parent = null)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // The indexer is used, so wiring the same object again replaces its handler, and a null
        // handler stays until it is replaced.
        taps[button.gameObject] = onTap;
        return button;
    }

    /// <summary>
    /// A mode button with the children that ChoiceManager expects.
    /// </summary>
    static Button Mode(string name, Action onTap)
    {
        Button button = Tapped(name, onTap);
        Make("Icon", button.gameObject);
        Make("Lock", button.gameObject);
        GameObject image = Make("Image", button.gameObject);
        image.AddComponent<Image>();
        image.AddComponent<Shadow>();
        return button;
    }

    /// <summary>
    /// An inactive panel whose Inner child has the animation that the scripts play.
    /// </summary>
    static GameObject Panel(string name, out GameObject inner)
    {
        GameObject panel = Make(name);
        inner = Make("Inner", panel);
        inner.AddComponent<Animation>();
        // Turned off after Inner is made under it, so Inner stays active itself but not in the
        // hierarchy, and Walk skips the whole panel until it is activated.
        panel.SetActive(false);
        return panel;
    }

    static Sprite Art(string name)
    {
        // Only the name is set; Screen prints it for an Image, for example an Image on Turn given
        // Art("Player1") prints as Turn: Player1.
        return new Sprite { name = name };
    }

    static AudioClip Sound(string name)
    {
        return new AudioClip { name = name };
    }
}
