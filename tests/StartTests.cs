/*
 * Each test starts its own Game from the example and plays commands against it, checking the save
 * files, the printed menu, the player's state and the tutorial pages. One test rewrites the save
 * file between two Play calls to check what the next start reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

// Start, play and the tutorial, played from the example.
public class StartTests
{
    [Fact]
    public void StartMakesTheSaveFilesAndShowsTheMenuMusicAndStorePrices()
    {
        using var game = new Game();
        // Two frames let the start finish, which writes the three save files checked below.
        string output = game.Play("frames 2", "click Store", "show");
        Assert.All(new[] { "ski-racer-data", "ski-racer-audio-data", "ski-racer-ads-data" }, f => Assert.True(File.Exists(Path.Combine(game.DataPath, f))));
        Assert.Contains("analytics: Splash_Screen", output);
        Assert.Contains("analytics: Main_Menu_Screen", output);
        Assert.Contains("play: backgroundMusic", output);
        Assert.Equal("0", Game.Last(output, "text TotalCoins: "));
        Assert.Equal("$0.99", Game.Last(output, "text Pack1Price: "));
        Assert.Equal("62500 coins", Game.Last(output, "text Pack4Description: "));
    }

    [Fact]
    public void StartReadsTheSavedCoinTotal()
    {
        using var game = new Game();
        game.Play();
        // Overwritten between runs with a total of 250, which the next start must show.
        using (var file = File.Create(Path.Combine(game.DataPath, "ski-racer-data")))
            new BinaryFormatter().Serialize(file, new GameData(DateTime.UtcNow, 250));
        Assert.Equal("250", Game.Last(game.Play("show"), "text TotalCoins: "));
    }

    [Fact]
    public void PlayStartsTheRunAfterHalfASecondWithTheTutorialOnTheFirstGame()
    {
        using var game = new Game();
        // At frame 28 the player is still initialising; five frames later it runs. The tutorial
        // then freezes time, so the player line and score stay the same over the last 60 frames.
        string output = game.Play("click Play", "frames 28", "show", "frames 5", "show", "frames 60", "show");
        string[] players = Game.Lines(output, "player: ");
        Assert.StartsWith("PLAYER_INIT", players[0]);
        Assert.StartsWith("PLAYER_RUNNING", players[1]);
        Assert.Equal("Tap to jump.", Game.Last(output, "text TutorialPage1: "));
        Assert.Equal(players[1], players[2]); // time is frozen
        Assert.Equal(Game.Lines(output, "score: ")[1], Game.Lines(output, "score: ")[2]);
    }

    [Fact]
    public void TutorialPagesTurnAndClosingStartsTheRun()
    {
        using var game = new Game();
        string output = game.Play("click Play", "frames 31", "click Next", "click Next", "click Next", "show", "click Previous", "show",
            "click CloseTutorial", "frames 60", "show");
        // The text after the prefix starts with a one-digit page number, a colon and a space,
        // which Substring(3) drops.
        Assert.Equal(new[] { "Release to land.", "Hold to flip." }, Game.Lines(output, "text TutorialPage").Select(l => l.Substring(3)).ToArray());
        // After closing, 60 frames move the player more than 9 units, so the run has started.
        Assert.True(Game.Position(output).x > 9);
        Assert.Null(Game.Last(Game.Shows(output)[^1], "text TutorialPage"));
    }

    [Fact]
    public void TutorialOpensAgainFromTheSettingsAndClosesToTheMenu()
    {
        using var game = new Game();
        game.Play("click Play", "frames 31", "click CloseTutorial");
        // Opened from the settings, the tutorial closes back to the menu: the player stays in
        // init, and the music toggle is still on.
        string output = game.Play("click Settings", "click Tutorial", "show", "click CloseTutorial", "show");
        Assert.Equal("Tap to jump.", Game.Last(output, "text TutorialPage1: "));
        Assert.Contains("PLAYER_INIT", Game.Last(output, "player: "));
        Assert.Null(Game.Last(Game.Shows(output)[1], "text TutorialPage"));
        Assert.Equal("on", Game.Last(Game.Shows(output)[1], "toggle Music: "));
    }
}
