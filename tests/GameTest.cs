using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew on a clean saved state, with the scenes that the example
/// registers, and taps what a player taps.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();

    static GameTest()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("LANG", "C.UTF-8");
        // Data picks the leaderboard's id once, at its first use: as on an iPhone, where it has one.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        RuntimeHelpers.RunClassConstructor(typeof(Data).TypeHandle);
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Scenes.Register();
    }

    protected GameTest()
    {
        Host.Quit();
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Load("MainScene");
    }

    public void Dispose()
    {
        Host.Quit();
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Environment.SetEnvironmentVariable("LANG", "C.UTF-8");
        UnityPurchasing.approve = false;
    }

    protected string Output
    {
        get { return output.ToString(); }
    }

    protected static string Screen
    {
        get { return Scenes.Screen(); }
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Run(1);
    }

    /// <summary>
    /// Quits and starts again from MainScene, as a second run of the program.
    /// </summary>
    protected static void Restart()
    {
        Host.Quit();
        Load("MainScene");
    }

    protected static void Tap(string name)
    {
        Assert.True(Scenes.Tap(name), "no active " + name);
        Host.Run(1);
    }

    protected static void SetPlatform(string platform)
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
    }

    /// <summary>
    /// Taps count of the pearls left in row, all of them by default.
    /// </summary>
    protected static void Take(int row, int count = 7)
    {
        foreach (Button pearl in GameManager.instance.pearls)
        {
            if (count > 0 && pearl.IsActive() && pearl.interactable && pearl.GetComponent<PearlCtrl>().row == row)
            {
                Scenes.Tap(pearl.name);
                count--;
            }
        }
    }

    /// <summary>
    /// Plays the match on from a started GameScene: on each of its turns the player takes the first
    /// row that has pearls left, then the PC has time for its move.
    /// </summary>
    protected static void PlayMatch()
    {
        for (int turn = 0; turn < 30 && Host.scene == "GameScene"; turn++)
        {
            Button first = Array.Find(GameManager.instance.pearls, pearl => pearl.IsActive() && pearl.interactable);
            if (first != null)
            {
                Take(first.GetComponent<PearlCtrl>().row);
                Scenes.Tap("EndTurn");
            }
            Host.Run(6);
        }
        Assert.Equal("GameoverScene", Host.scene);
    }

    protected static void AddVictories(GameMode mode, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Storage.AddVictory(mode);
        }
    }

    protected static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }
}
