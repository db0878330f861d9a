/*
 * Each test builds its own Game from the example, drives it with scripted commands such as click,
 * frames, show and enter, and checks the printed lines and the binary save file. Game.Lines
 * returns the text after a given prefix on each matching line, and Game.Last returns the last such
 * text or null when there is none. The test reads the result of Game.Shows as one listing per show
 * command, in order. When a test calls Play again on the same Game, it checks what carries over
 * through the data folder into that later run.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

// The menu's panels, toggles, character choice, store, Play Games, no internet and the FPS display, played from the example.
public class MenuTests
{
    /// <summary>
    /// Reads the main save file from this game's data folder back into GameData with the same
    /// BinaryFormatter format; File.OpenRead throws FileNotFoundException when the file is absent,
    /// which fails the test.
    /// </summary>
    static GameData Saved(Game game)
    {
        using var stream = File.OpenRead(Path.Combine(game.DataPath, "ski-racer-data"));
        return (GameData)new BinaryFormatter().Deserialize(stream);
    }

    /// <summary>
    /// Checks for an exact button name among the "button " lines, so "Play" does not match
    /// "PlayGames"; applied to a whole output rather than one listing, it spans every show in that
    /// run.
    /// </summary>
    static bool Has(string show, string button) => Game.Lines(show, "button ").Contains(button);

    [Fact]
    public void SettingsAndStorePanelsOpenAndCloseOverTheMenu()
    {
        using var game = new Game();
        // Settings works as a toggle: the second click closes it. Opening Settings while the store
        // is up hides the packs, and Exit then brings the menu back, which gives five listings,
        // shows[0] to shows[4].
        string[] shows = Game.Shows(game.Play("click Settings", "show", "click Settings", "show", "click Store", "show", "click Settings", "show", "click Exit", "show"));
        Assert.True(Has(shows[0], "Privacy") && !Has(shows[0], "Play") && !Has(shows[0], "AppRate") && !Has(shows[0], "CharacterSelection"));
        Assert.True(!Has(shows[1], "Privacy") && Has(shows[1], "Play") && Has(shows[1], "AppRate") && Has(shows[1], "MoreApps"));
        Assert.True(Has(shows[2], "Pack1") && !Has(shows[2], "Play") && !Has(shows[2], "MoreApps"));
        Assert.True(Has(shows[3], "Privacy") && !Has(shows[3], "Pack1"));
        Assert.True(!Has(shows[4], "Privacy") && Has(shows[4], "Play"));
    }

    [Fact]
    public void HelpCreditsAndExitWithAnAd()
    {
        using var game = new Game();
        string output = game.Play("click Settings", "click HelpAndSupport", "show", "click HelpClose", "click Credits", "show", "click CreditsClose", "show",
            "click Settings", "click Store", "click StoreExit", "show", "click Settings", "click Store", "click StoreExit");
        string[] shows = Game.Shows(output);
        Assert.NotNull(Game.Last(shows[0], "text HelpText: "));
        Assert.NotNull(Game.Last(shows[1], "text CreditsText: "));
        // CreditsClose removes the credits text, so Last finds no such line and returns null.
        Assert.Null(Game.Last(shows[2], "text CreditsText: "));
        Assert.Contains("analytics: Help_And_Support_Screen", output);
        Assert.Contains("analytics: Credit_Screen", output);
        Assert.True(Has(shows[3], "Play") && !Has(shows[3], "Pack1"));
        // The store is left by StoreExit twice, and each exit logs one interstitial ad line, so
        // there are two.
        Assert.Equal(2, Game.Lines(output, "ad: YOUR_INTERSTITIAL_VIDEO_AD_UNIT_ID").Length);
        Assert.Equal(2, Game.Lines(output, "analytics: Placement_2_Opened").Length); // the ad loaded again is listened to as well
    }

    [Fact]
    public void LinksOpenAndRatingHidesTheRateButtonForGood()
    {
        using var game = new Game();
        string output = game.Play("click Settings", "click Terms", "click Privacy", "frames 2", "click Settings", "click MoreApps", "click AppRate", "show");
        // The links are expected in click order: Terms and Privacy from the settings, then
        // MoreApps and AppRate.
        Assert.Equal(new[] { "https://www.publisher-site.example", "https://privacy-pages.example/",
            "https://play.google.com/store/apps/developer?id=Example+Studio", "https://play.google.com/store/apps/details?id=com.example.skiracer" },
            Game.Lines(output, "open: "));
        // The whole output holds a single show, taken after AppRate was clicked, so this checks
        // only the listing that follows rating.
        Assert.False(Has(output, "AppRate"));
        // Rating is written to the save file, which is what carries it into the next Play below.
        Assert.True(Saved(game).hasRatedApp);
        Assert.False(Has(game.Play("click Settings", "click Settings", "show"), "AppRate"));
    }

    [Fact]
    public void MusicAndSoundTogglesHoldAcrossStarts()
    {
        using var game = new Game();
        // Three Music clicks turn it off, on and off, which gives the two stop lines. The last
        // Settings click closes the panel.
        string output = game.Play("click Settings", "click Music", "click Music", "click Music", "click Sound", "click Settings");
        Assert.Equal(new[] { "backgroundMusic", "backgroundMusic" }, Game.Lines(output, "stop: "));
        Assert.Equal(5, Game.Lines(output, "sound: click").Length); // settings, three music clicks and turning the sound off
        // On the next start, both toggles read off, the music does not start, and no click sound
        // plays, because sound is off.
        output = game.Play("click Settings", "show");
        Assert.Equal(new[] { "off", "off" }, new[] { "Music", "Sound" }.Select(t => Game.Last(output, "toggle " + t + ": ")).ToArray());
        Assert.DoesNotContain("play: backgroundMusic", output);
        Assert.DoesNotContain("sound: click", output);
    }

    [Fact]
    public void ChosenCharacterHoldsAcrossStartsAndChangesTheVoice()
    {
        using var game = new Game();
        // GoToGame saves the chosen avatar at once, as the check on the file shows.
        game.Play("click CharacterSelection", "click GirlToggle", "click GoToGame");
        Assert.Equal(Avatars.REGULAR_GIRL, Saved(game).currentAvatar);
        // Thirty-one frames let the run start on this first game, where the tutorial must be
        // closed before Shield is entered.
        string output = game.Play("click CharacterSelection", "show", "click GoToGame", "click Play", "frames 31", "click CloseTutorial", "enter Shield");
        Assert.Equal(("off", "on"), (Game.Last(output, "toggle BoyToggle: "), Game.Last(output, "toggle GirlToggle: ")));
        Assert.Contains("sound: shield_female", output);
        output = game.Play("click CharacterSelection", "click BoyToggle", "click GoToGame", "click Play", "frames 2", "enter Shield");
        Assert.Equal(Avatars.REGULAR_BOY, Saved(game).currentAvatar);
        // The trailing newline makes the line match only the plain shield voice, not
        // shield_female.
        Assert.Contains("sound: shield\n", output);
    }

    [Fact]
    public void CoinPacksAskTheStoreOnlineAndTheUnpaidAnswerIsLogged()
    {
        using var game = new Game();
        // Four pack clicks, then three frames for the store's answers, then Restore.
        string output = game.Play("click Store", "click Pack1", "click Pack2", "click Pack3", "click Pack4", "frames 3", "click Restore");
        // The product id is the text between the prefix's opening quote and the next quote.
        Assert.Equal(new[] { "basic_pack", "starter_pack", "mega_pack", "ultra_pack" },
            Game.Lines(output, "OnPurchaseFailed: FAIL. Product: '").Select(l => l.Split('\'')[0]).ToArray());
        Assert.All(Game.Lines(output, "OnPurchaseFailed: "), l => Assert.EndsWith("PaymentDeclined", l));
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", output);
        // Unpaid answers add no coins, so the saved total stays 0.
        Assert.Equal(0, Saved(game).totalCoins);
    }

    [Fact]
    public void PlayGamesConnectsAndDisconnectsTheNamedPlayer()
    {
        // PlayerId sets the player the sign-in is given, which then shows up as the user id and,
        // with a mail suffix, as the address.
        using var game = new Game { PlayerId = "skier-7" };
        // The first two frames sign in at start. Each later Connect click flips the state, so the
        // three listings read signed in, signed out, and signed in again.
        string[] shows = Game.Shows(game.Play("frames 2", "click Settings", "show", "click Connect", "frames 2", "show", "click Connect", "frames 2", "show", "click Connect", "frames 2"));
        Assert.Equal(("skier-7", "skier-7@mail.example", "Disconnect"), (Game.Last(shows[0], "text UserId: "), Game.Last(shows[0], "text UserMail: "), Game.Last(shows[0], "text ConnectText: ")));
        Assert.Equal(("XXXXXX", "XXXXXX", "Connect"), (Game.Last(shows[1], "text UserId: "), Game.Last(shows[1], "text UserMail: "), Game.Last(shows[1], "text ConnectText: ")));
        Assert.Equal("Disconnect", Game.Last(shows[2], "text ConnectText: ")); // the last click signs out

        string output = game.Play("frames 2", "click Settings", "show"); // signed out last time: no sign-in by itself
        Assert.DoesNotContain("GPGS sign-in", output);
        Assert.Equal("Connect", Game.Last(output, "text ConnectText: "));
    }

    [Fact]
    public void PlayGamesSignInFailsWithNoPlayer()
    {
        using var game = new Game();
        string output = game.Play("frames 2", "click Settings", "click Connect", "frames 2", "show");
        // Two failures: one from the sign-in at start and one from the Connect click.
        Assert.Equal(2, Game.Lines(output, "GPGS sign-in: failed").Length);
        Assert.Equal("Connect", Game.Last(output, "text ConnectText: "));
    }

    [Fact]
    public void WithoutInternetEachOnlineStepOnlyShowsTheToast()
    {
        using var game = new Game { Online = false, PlayerId = "skier-7" };
        string output = game.Play("frames 2", "click Settings", "click Privacy", "click Connect", "click Leaderboard", "frames 2",
            "click Settings", "click Store", "click Pack1", "frames 3");
        Assert.Equal(5, Game.Lines(output, "toast: No Internet Connection").Length); // the start's check and four steps
        Assert.DoesNotContain("open: ", output);
        Assert.DoesNotContain("leaderboard:", output);
        Assert.DoesNotContain("Purchasing product", output);
        Assert.Single(Game.Lines(output, "GPGS sign-in")); // at start only
    }

    [Fact]
    public void FpsLabelIsDrawnEachFrame()
    {
        using var game = new Game();
        // After 120 frames, the last label line reads 60 fps.
        Assert.Equal("60 fps", Game.Last(game.Play("frames 120", "show"), "label: "));
    }
}
