using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Theory]
    // line: a lone row keeps one pearl
    [InlineData(new[] { 0, 0, 5, 0 }, 2, 4)]
    // line gives no move on a lone pearl, and the fallback can only take it
    [InlineData(new[] { 0, 0, 1, 0 }, 2, 1)]
    // rectangle: the larger row is cut to the smaller, sorted {3, 5} mapping back to row 2
    [InlineData(new[] { 0, 3, 5, 0 }, 2, 2)]
    // rectangle: beside a single pearl the other row is emptied
    [InlineData(new[] { 1, 0, 0, 7 }, 3, 7)]
    // triangle: {2, 3, 7} leaves 2, 3, 1
    [InlineData(new[] { 0, 2, 3, 7 }, 3, 6)]
    // triangle gives no move on {1, 1, 5}; three-line leaves three single pearls
    [InlineData(new[] { 1, 1, 5, 0 }, 2, 4)]
    // four-line: {1, 1, 3, 5} cuts the largest to 3
    [InlineData(new[] { 1, 1, 3, 5 }, 3, 2)]
    // four-line gives no move on {1, 2, 4, 4}; data.json takes 1 from the row of 2
    [InlineData(new[] { 1, 2, 4, 4 }, 1, 1)]
    public void PcRules_GiveTheirMoveOrFallThrough(int[] counts, int row, int count)
    {
        Move move = PcAI.MovePC(GameMode.extreme, counts);

        Assert.Equal(row, move.row);
        Assert.Equal(count, move.count);
    }

    [Fact]
    public void EasyPc_AlwaysTakesFromARowThatHasPearls()
    {
        System.Random random = new System.Random(1);
        for (int i = 0; i < 200; i++)
        {
            int[] counts = { random.Next(2), random.Next(4), random.Next(6), random.Next(1, 8) };

            Move move = PcAI.MovePC(GameMode.easy, counts);

            Assert.InRange(move.count, 1, counts[move.row]);
        }
    }

    [Fact]
    public void Pearls_LockTheirRowUntilAllAreBackAndEndTurnNeedsOne()
    {
        StartMatch(GamePlayer.player);

        Scenes.Tap("Pearl3-0");
        Scenes.Tap("Pearl2-0");
        Assert.Contains("[Pearl2-0]\n", Screen);
        Assert.Contains("[EndTurn]", Screen);
        Scenes.Tap("Pearl3-0");
        Assert.DoesNotContain("[EndTurn]", Screen);
        GameManager.instance.ClickEndTurn();
        Assert.Contains("TextPlayer: YOUR TURN", Screen);
        Scenes.Tap("Pearl2-0");

        Assert.Contains("[Pearl2-0] (off)", Screen);
    }

    [Fact]
    public void Turns_IgnoreTapsWhileThePcWaitsAndTheStarterAlternates()
    {
        StartMatch(GamePlayer.pc);
        Assert.Contains("StartText: PC STARTS", Screen);
        Host.Run(2.5f);

        Scenes.Tap("Pearl0-0");
        Assert.Equal(16, Array.FindAll(GameManager.instance.pearls, pearl => pearl.IsActive() && pearl.interactable).Length);
        Host.Run(5);
        Assert.Contains("TextPlayer: YOUR TURN", Screen);
        Assert.True(Array.FindAll(GameManager.instance.pearls, pearl => pearl.IsActive()).Length < 16);

        Load("GameScene");
        Assert.Contains("StartText: YOU START", Screen);
    }

    [Fact]
    public void Modes_OpenExactlyAtTheRequirementAndAMetOneShowsNoInfo()
    {
        AddVictories(GameMode.easy, 4);
        Load("ChoiceScene");
        Assert.Contains("[Medium] (off)", Screen);

        Storage.AddVictory(GameMode.easy);
        Tap("Medium");
        Assert.DoesNotContain("UnlockTitle", Screen);
        Load("ChoiceScene");
        Assert.Contains("[Medium]\n", Screen);
    }

    [Fact]
    public void Gameover_CountsADefeatAndDoesNotShowAStoredAchievementAgain()
    {
        AddVictories(GameMode.easy, 5);
        Storage.SetAchievementUnlock(0, true);
        Data.mode = GameMode.easy;
        Data.winner = GamePlayer.pc;

        Load("GameoverScene");

        Assert.Contains("TextGameover: YOU LOSE\nImageGameover: Lose\n", Screen);
        Assert.Equal(1, Storage.GetDefeat(GameMode.easy));
        Assert.Equal(1, Storage.GetDefeat(GameMode.all));
        Assert.DoesNotContain("Title:", Screen);
    }

    /// <summary>
    /// Loads GameScene in easy mode, past the tutorial, with starter to move first; the start
    /// sequence has run when it returns.
    /// </summary>
    static void StartMatch(GamePlayer starter)
    {
        Storage.SetNoShowTutorial(true);
        Data.mode = GameMode.easy;
        Data.starter = starter;
        Load("GameScene");
        if (starter == GamePlayer.player)
        {
            Host.Run(3);
        }
    }
}
