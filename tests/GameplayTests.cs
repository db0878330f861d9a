/*
 * Plays the game through Game.Play with scripted host commands and checks what it printed: player
 * state lines, texts, fill bars, buttons, sounds, and ad and analytics lines, mostly after cutting
 * the output into shows. Each test uses a fresh Game with its own data folder, and most put the
 * shared run prefix first, so their own commands act on a run already under way. Progress is
 * seeded by playing once and then overwriting a data file with BinaryFormatter, and it is read
 * back the same way after the last play.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

// Jumps, pick-ups, hazards, game over, continuing, pausing and going back to the menu, played from the example.
public class GameplayTests
{
    static readonly string[] run = { "click Play", "frames 31", "click CloseTutorial", "touch Ground" };
    /// <summary>
    /// The test's commands follow the prefix, which holds no show, so shows[0] is always the first
    /// show the test asks for.
    /// </summary>
    static string[] Run(params string[] commands) => run.Concat(commands).ToArray();

    /// <summary>
    /// Plays once with no commands before writing, then replaces the named file in the data folder
    /// with the BinaryFormatter form of data, for the next Play to start from.
    /// </summary>
    static void Save(Game game, object data, string file)
    {
        game.Play();
        using var stream = File.Create(Path.Combine(game.DataPath, file));
        new BinaryFormatter().Serialize(stream, data);
    }

    /// <summary>
    /// Reads ski-racer-data as the last Play left it; a missing file or another stored type fails
    /// the test with an exception.
    /// </summary>
    static GameData Saved(Game game)
    {
        using var stream = File.OpenRead(Path.Combine(game.DataPath, "ski-racer-data"));
        return (GameData)new BinaryFormatter().Deserialize(stream);
    }

    /// <summary>
    /// Takes the word after "turned" up to the next space in the show's last player line, so
    /// "turned 43 at" gives "43" for int.Parse.
    /// </summary>
    static string Turned(string show) => Game.Last(show, "player: ").Split(" turned ")[1].Split(' ')[0];

    [Fact]
    public void LandingAngleDecidesTheRun()
    {
        using var game = new Game();
        // Shows: 0 after the 10-frame hold in the air, 1 after 60 frames without a hold, 2 after
        // landing, 3 after a 70-frame hold and landing, and 4 after a 20-frame hold and landing.
        string[] shows = Game.Shows(game.Play(Run("hold 10", "show", "frames 60", "show", "touch Ground", "show",
            "hold 70", "touch Ground", "show", "hold 20", "touch Ground", "show")));
        Assert.StartsWith("PLAYER_JUMPING_ON_AIR", Game.Last(shows[0], "player: "));
        Assert.InRange(int.Parse(Turned(shows[0])), 40, 45); // 5° a frame from 0
        Assert.InRange(int.Parse(Turned(shows[1])), 0, 5);
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(shows[2], "player: "));
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(shows[3], "player: ")); // landed at about 345°
        Assert.StartsWith("PLAYER_IDLE", Game.Last(shows[4], "player: ")); // landed at about 90°
        Assert.Equal("Bad Landing!", Game.Last(shows[4], "text YouCrashed: "));
    }

    [Fact]
    public void CoinsFoodWarmClothesAndSpeedBoostTakeEffect()
    {
        using var game = new Game();
        string output = game.Play(Run("enter Coin", "frames 60", "show", "enter WarmClothes", "show", "frames 60", "show", "enter SpeedBoost", "frames 60", "show"));
        string[] shows = Game.Shows(output);
        Assert.Equal("1", Game.Last(shows[0], "text Coins: "));
        // The life bar prints its fill with two decimals; right after WarmClothes it reads full.
        Assert.Equal("fill 1.00", Game.Last(shows[1], "image LifeFill: "));
        Assert.Equal("Feeling Warm !!", Game.Last(shows[1], "text PowerUpMessage: "));
        Assert.Contains("sound: coin", output);
        Assert.Contains("sound: warm", output);
        // Each gap spans 60 frames, one second at 1/60 s a frame: about 10 units walking and about
        // 25 with the speed boost, two and a half times as far.
        float walked = Game.Position(shows[2]).x - Game.Position(shows[1]).x, boosted = Game.Position(shows[3]).x - Game.Position(shows[2]).x;
        Assert.InRange(walked, 9.5f, 10.5f);
        Assert.InRange(boosted, 24f, 26f);
    }

    [Fact]
    public void ShieldBreaksARockAndMagnetAndShieldRunOut()
    {
        using var game = new Game();
        // shows[0] comes 5 frames after the rock with the shield up; shows[1] comes 250 frames
        // later, by when both fill bars have gone, which is how the power-ups are seen to run out.
        string[] shows = Game.Shows(game.Play(Run("enter Magnet", "enter Shield", "touch Rock", "frames 5", "show", "frames 120", "enter Apple", "frames 130", "show")));
        Assert.NotNull(Game.Last(shows[0], "image MagnetFill: "));
        Assert.NotNull(Game.Last(shows[0], "image ShieldFill: "));
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(shows[0], "player: "));
        Assert.Null(Game.Last(shows[1], "image MagnetFill: "));
        Assert.Null(Game.Last(shows[1], "image ShieldFill: "));
        // This show is 255 frames past the prefix, beyond the 230 by which EmptyLifeBarEndsTheRun
        // has crashed; the Apple entered at frame 125 is what differs.
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(shows[1], "player: "));
    }

    [Fact]
    public void EmptyLifeBarEndsTheRun()
    {
        using var game = new Game();
        // With no pick-ups, the life bar runs out between 200 and 230 frames after the prefix.
        string[] shows = Game.Shows(game.Play(Run("frames 200", "show", "frames 30", "show")));
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(shows[0], "player: "));
        Assert.Equal("Low Body Temperature!", Game.Last(shows[1], "text YouCrashed: "));
    }

    [Fact]
    public void HazardsEndTheRunWithTheirCause()
    {
        using var game = new Game();
        // 100 banked coins pay for all five ContinueCoins clicks at 10 coins each, 50 in all.
        Save(game, new GameData(DateTime.UtcNow, 100), "ski-racer-data");
        // Each hazard gets 130 frames to reach the game over, then ContinueCoins and 40 frames to
        // get running before the next.
        string output = game.Play(Run("touch Rock", "frames 130", "show", "click ContinueCoins",
            "frames 40", "enter IceSpikeDeath", "frames 130", "show", "click ContinueCoins",
            "frames 40", "enter IceSpikeDeath", "frames 130", "show", "click ContinueCoins",
            "frames 40", "enter BrokenPlatformSpike", "frames 130", "show", "click ContinueCoins",
            "frames 40", "enter DeathPit", "frames 130", "show", "click ContinueCoins", "frames 25", "show"));
        // Lines reads the whole output, so exactly these causes must appear, in hazard order; the
        // two IceSpikeDeath entries give two different causes.
        Assert.Equal(new[] { "Avoid Rocks!", "Get Speed Boost To Avoid Ice Spikes!", "Stay On The Ground To Avoid Spikes!", "Get Speed Boost To Outrun Fragile Ice!", "Avoid Pits!" },
            Game.Lines(output, "text DeathCause: "));
        Assert.Contains("sound: crashLanding", output);
        var (x, y) = Game.Position(Game.Shows(output)[^1]); // climbed back to the pit's respawn point at (24, 5)
        Assert.InRange(y, 4.5f, 5.5f);
    }

    [Fact]
    public void WireBirdAndIceMakeTheirMoves()
    {
        using var game = new Game();
        // The single show comes right after the wire, and Last searches the whole output, so the
        // running check covers the wire only; the bird and the ice are judged by their sounds
        // alone.
        string output = game.Play(Run("tap", "touch Wire", "show", "enter Bird", "enter IceUnit"));
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(output, "player: "));
        Assert.Contains("sound: birdFly", output);
        Assert.Contains("sound: iceBreaking", output);
    }

    [Fact]
    public void GameOverShowsTheCauseBanksTheCoinsAndOffersToContinue()
    {
        using var game = new Game();
        // No MainMenu click is made, so the saved total of 1 shows that the game over itself
        // banked the coin.
        string output = game.Play(Run("enter Coin", "touch Rock", "frames 130", "show"));
        Assert.Equal("Avoid Rocks!", Game.Last(output, "text DeathCause: "));
        Assert.Equal(1, Saved(game).totalCoins);
        // Any text found inside the raw asset file passes, so this checks only that the message
        // comes from that file.
        Assert.Contains(Game.Last(output, "text SocialMessage: "), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Social Messages.asset")));
        Assert.Equal("Continue For Free ", Game.Last(output, "text ContinueAdText: "));
        // Lines scans the whole output, so these three must be the only buttons printed, in this
        // order.
        Assert.Equal(new[] { "ContinueAd", "ContinueCoins", "MainMenu" }, Game.Lines(output, "button "));
    }

    /// <summary>
    /// The cases mark the edges: 3 saved deaths show no count, 4 and 6 owe two ads, and 7 and 12
    /// owe three, each shown as watched/owed starting from 0.
    /// </summary>
    [Theory]
    [InlineData(3, "Continue For Free ")]
    [InlineData(4, "Continue For Free 0/2")]
    [InlineData(6, "Continue For Free 0/2")]
    [InlineData(7, "Continue For Free 0/3")]
    [InlineData(12, "Continue For Free 0/3")]
    public void AdsOwedGrowWithTheDeaths(int deaths, string label)
    {
        using var game = new Game();
        Save(game, new GameManager.AdsData(DateTime.UtcNow, DateTime.UtcNow, 0, 0, deaths), "ski-racer-ads-data");
        Assert.Equal(label, Game.Last(game.Play(Run("touch Rock", "frames 130", "show")), "text ContinueAdText: "));
    }

    [Fact]
    public void WatchingTheOwedAdsContinuesTheRun()
    {
        using var game = new Game();
        Save(game, new GameManager.AdsData(DateTime.UtcNow, DateTime.UtcNow, 0, 0, 4), "ski-racer-ads-data");
        // 4 saved deaths owe two ads: the first ContinueAd plays one and leaves the player idle at
        // 1/2, and the second plays the other so the run resumes within 40 frames.
        string output = game.Play(Run("touch Rock", "frames 130", "click ContinueAd", "frames 2", "show", "click ContinueAd", "frames 40", "show"));
        string[] shows = Game.Shows(output);
        Assert.Equal(2, Game.Lines(output, "ad: YOUR_REWARDED_VIDEO_AD_UNIT_ID").Length);
        Assert.Equal("Continue For Free 1/2", Game.Last(shows[0], "text ContinueAdText: "));
        Assert.StartsWith("PLAYER_IDLE", Game.Last(shows[0], "player: "));
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(shows[1], "player: "));
        Assert.Null(Game.Last(shows[1], "text ContinueAdText: "));
    }

    [Fact]
    public void NoAdPlaysWithoutInternet()
    {
        // With Online false the proxy points at ClosedPort, where nothing listens, so the game's
        // requests fail.
        using var game = new Game { Online = false };
        string output = game.Play(Run("touch Rock", "frames 130", "click ContinueAd", "frames 2", "show"));
        Assert.Empty(Game.Lines(output, "ad: YOUR_REWARDED_VIDEO_AD_UNIT_ID"));
        // Only the text after the first Result_Screen is searched; if that word never appears,
        // IndexOf gives -1 and Substring throws.
        Assert.Contains("toast: No Internet Connection", output.Substring(output.IndexOf("Result_Screen")));
        Assert.StartsWith("PLAYER_IDLE", Game.Last(output, "player: "));
    }

    [Fact]
    public void ContinuingForTenCoinsTakesThemOrSaysThereAreTooFew()
    {
        using var game = new Game();
        // 15 coins cover one 10-coin continue, leaving 5, which is too few for the second.
        Save(game, new GameData(DateTime.UtcNow, 15), "ski-racer-data");
        string[] shows = Game.Shows(game.Play(Run("touch Rock", "frames 130", "click ContinueCoins", "frames 40", "show",
            "enter BrokenPlatformSpike", "frames 130", "click ContinueCoins", "show", "frames 95", "show")));
        Assert.StartsWith("PLAYER_RUNNING", Game.Last(shows[0], "player: "));
        Assert.Equal(5, Saved(game).totalCoins);
        Assert.Equal("Not enough coins", Game.Last(shows[1], "text NotEnoughCoins: "));
        Assert.StartsWith("PLAYER_IDLE", Game.Last(shows[1], "player: "));
        // shows[2] comes 95 frames after the refused click, by when the message has gone.
        Assert.Null(Game.Last(shows[2], "text NotEnoughCoins: "));
    }

    [Fact]
    public void PauseFreezesTheRunAndResumeCountsDown()
    {
        using var game = new Game();
        // Shows: 0 while paused, 1 one frame after Resume, then 2 to 5 every 30 frames (31, 61, 91
        // and 121 frames after Resume), and 6 after the host's pause command.
        string output = game.Play(Run("frames 10", "click Pause", "frames 30", "show", "click Resume", "frames 1", "show", "frames 30", "show",
            "frames 30", "show", "frames 30", "show", "frames 30", "show", "pause", "show"));
        string[] shows = Game.Shows(output);
        Assert.NotNull(Game.Last(shows[0], "text PauseMessage: "));
        // The countdown reads 3, 2 and 1 at 1, 31 and 61 frames after Resume and is empty at 91,
        // one number per half second.
        Assert.Equal(new[] { "3", "2", "1", "" }, shows.Skip(1).Take(4).Select(s => Game.Last(s, "text ResumeTime: ")).ToArray());
        // Still counting at 61 frames after Resume, the player has not moved since the pause.
        Assert.Equal(Game.Position(shows[0]), Game.Position(shows[3]));
        // 30 frames are half a second, about 5 units at the walking pace of about 10 a second, so
        // more than 4.
        Assert.True(Game.Position(shows[5]).x > Game.Position(shows[4]).x + 4);
        Assert.Contains("ad: YOUR_INTERSTITIAL_TEXT_AD_UNIT_ID", output);
        Assert.NotNull(Game.Last(shows[6], "text PauseMessage: "));
        // One Pause_Screen event for the Pause click and one for the pause command.
        Assert.Equal(2, Game.Lines(output, "analytics: Pause_Screen").Length);
    }

    [Fact]
    public void MainMenuBanksTheCoinsReloadsTheSceneAndReportsTheBestScore()
    {
        // A player id makes Play set PLAY_GAMES_PLAYER_ID and a matching e-mail for the game.
        using var game = new Game { PlayerId = "skier-7" };
        string output = game.Play(Run("enter Coin", "frames 60", "touch Rock", "frames 130", "click MainMenu", "frames 2", "show", "click Settings", "click Leaderboard", "frames 2"));
        GameData saved = Saved(game);
        Assert.Equal(1, saved.totalCoins);
        Assert.True(saved.highestScore > 0);
        Assert.Contains("ad: YOUR_INTERSTITIAL_TEXT_VIDEO_TWO_AD_UNIT_ID", output);
        // Splash_Screen appears once but Main_Menu_Screen twice: the reload after MainMenu returns
        // to the menu without the splash.
        Assert.Single(Game.Lines(output, "analytics: Splash_Screen"));
        Assert.Equal(2, Game.Lines(output, "analytics: Main_Menu_Screen").Length);
        Assert.StartsWith("PLAYER_INIT", Game.Last(output, "player: "));
        Assert.Equal("1", Game.Last(output, "text TotalCoins: "));
        Assert.Contains("Longest run submitted: True", output);
        // The printed leaderboard score must equal the best score saved in the data file, which
        // was checked above 0.
        Assert.Equal(saved.highestScore.ToString(), Game.Last(output, "  LEADERBOARD_ID_PLACEHOLDER: "));
    }
}
