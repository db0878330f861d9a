// The scene that the engine's scene file would hold ("GameScene"), built in code with blank placeholders
// for art: every object, component, inspector value and button listener that the scripts use and don't
// find by themselves, in an order in which every Awake and Start finds what it needs.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameScene
{
    // the pieces on each platform, by index into SpawnManager.platforms (0 is the start, in the scene)
    static readonly string[][] platformPieces =
    {
        new[] { "Coin", "Rock", "DeathPit", "Magnet", "Shield", "WarmClothes", "SkiHat", "Lemon", "Apple", "Meat", "SpeedBoost",
                "Wire", "Bird", "Drop", "TrailDisabler", "IceUnit", "IceSpike", "IceSpikeDeath", "BrokenPlatformSpike", "CaveDisabler" },
        new[] { "Coin", "Coin", "Coin" },
        new[] { "Rock", "Coin" },
        new[] { "DeathPit" },
        new[] { "Magnet", "Coin", "Coin" },
        new[] { "Shield", "Rock" },
        new[] { "WarmClothes", "SkiHat" },
        new[] { "Lemon", "Apple", "Meat" },
        new[] { "Wire" },
        new[] { "Bird" },
        new[] { "Drop", "SpeedBoost" },
        new[] { "TrailDisabler", "IceUnit", "IceUnit", "BrokenPlatformSpike", "CaveDisabler" },
        new[] { "TrailDisabler", "IceSpike", "IceSpikeDeath", "CaveDisabler" },
    };

    public static void Build()
    {
        var camera = Make("Main Camera", null, 0, 2, "MainCamera");
        camera.transform.position = new Vector3(0, 2, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        camera.AddComponent<FPSDisplay>();
        Make("EventSystem").AddComponent<EventSystem>();
        Make("AnalyticsManager").AddComponent<AnalyticsManager>();
        Make("AdsManager").AddComponent<AdsManager>();
        var purchaseManager = Make("PurchaseManager").AddComponent<PurchaseManager>();
        Make("NetworkManager").AddComponent<NetworkManager>();

        // the player and what it carries
        var player = Make("Player", null, 0, 1, "Player");
        player.AddComponent<Rigidbody2D>().gravityScale = 0; // contacts come from the host, so the body runs level
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        var pc = player.AddComponent<PlayerController>();
        pc.currentPlayerState = PlayerStates.PLAYER_INIT;
        pc.playerSprites = Make("PlayerSprites", player.transform);
        pc.boyAnimator = pc.animator = Make("Boy", pc.playerSprites.transform).AddComponent<Animator>();
        pc.girlAnimator = Make("Girl", pc.playerSprites.transform, active: false).AddComponent<Animator>();
        pc.skateBoard = Make("SkateBoard", player.transform, 0, -1);
        player.AddComponent<Raycaster>().skateBoard = pc.skateBoard;
        pc.trailParticle = Make("TrailParticle", player.transform, -1, -1);
        pc.trailParticle.AddComponent<ParticleSystem>();
        Make("TrailDust", pc.trailParticle.transform).AddComponent<ParticleSystem>();
        pc.magnetRange = Make("MagnetRange", player.transform, tag: "MagnetRange", active: false);
        pc.magnetRange.AddComponent<CircleCollider2D>().isTrigger = true;
        pc.shieldImage = Make("ShieldImage", player.transform, active: false);
        var background = Make("Background", player.transform).AddComponent<BackgroundController>();
        background.nearLayersHolder = Make("NearLayers", background.transform, 0, 0);
        background.farthestLayersHolder = Make("FarLayers", background.transform, 0, 0);
        background.firstNearLayer = Make("NearLayer", background.nearLayersHolder.transform, -65, 0);
        background.lastNearLayer = Make("NearLayer", background.nearLayersHolder.transform, -45, 0);
        background.nearLayer = Engine.Prefab(Make("NearLayer"));
        var destroyer = Make("SpawnedDestroyer", player.transform, -40, 0);
        destroyer.AddComponent<BoxCollider2D>().isTrigger = true;
        destroyer.AddComponent<SpawnedDestroyer>();

        var gm = Make("GameManager").AddComponent<GameManager>();
        var score = Make("ScoreManager").AddComponent<ScoreManager>();
        var data = Make("GameDataManager").AddComponent<GameDataManager>();
        Make("GPGSManager").AddComponent<GPGSManager>();
        var audio = Make("AudioManager").AddComponent<AudioManager>();
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(audio, AudioClip.Create(field.Name, 1, 1, 44100, false));
        audio.backgroundSource = Make("BackgroundMusic", audio.transform).AddComponent<AudioSource>();
        audio.skiSoundSource = Make("SkiSound", audio.transform).AddComponent<AudioSource>();

        // the slope: the start platform in the scene, the others as prefabs
        var spawn = Make("SpawnManager").AddComponent<SpawnManager>();
        spawn.previousPlatformSpawnPoint = new Vector2(20, -5);
        spawn.spwanPositionDeteminator = new Vector2(-20, 5);
        for (int i = 0; i < platformPieces.Length; i++)
        {
            var platform = Make("Platform" + i, null, 0, 0);
            var ground = Make("Ground", platform.transform, 0, 0, "Ground");
            ground.transform.rotation = Quaternion.Euler(0, 0, i == 0 ? -5 : -14);
            ground.AddComponent<BoxCollider2D>().size = new Vector2(i == 0 ? 120 : 41, 1);
            for (int p = 0; p < platformPieces[i].Length; p++) Piece(platformPieces[i][p], platform.transform, 8 + p * 5, 2);
            spawn.platforms.Add(i == 0 ? platform : Engine.Prefab(platform));
        }
        spawn.speedBoost = Engine.Prefab(Piece("SpeedBoost", null, 0, 0));
        spawn.warning = Engine.Prefab(Piece("Warning", null, 0, 0));
        spawn.caveReward = Engine.Prefab(Make("CaveReward"));
        spawn.caveRewardApple = Engine.Prefab(Make("CaveRewardApple"));
        for (int c = 0; c < 3; c++) Piece("Coin", spawn.caveReward.transform, c * 2, 0);
        for (int a = 0; a < 2; a++) Piece("Apple", spawn.caveRewardApple.transform, a * 3, 0);
        Make("SocialMessageContainter").AddComponent<SocialMessageContainter>();

        // the UI
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<MenuManager>();
        var tapToStart = Make("Menu", canvas.transform);
        gm.tapToStart = tapToStart;
        menu.gameName = Label("GameName", tapToStart, "Ski Racer").gameObject;
        menu.playButton = ButtonOf("Play", tapToStart, gm.PlayButton).gameObject;
        menu.settingButton = ButtonOf("Settings", tapToStart);
        menu.storeButton = ButtonOf("Store", tapToStart);
        menu.characterSelection = ButtonOf("CharacterSelection", tapToStart);
        menu.characterSelection.gameObject.AddComponent<Image>();
        data.appRate = ButtonOf("AppRate", tapToStart, gm.ChangeRateStatus).gameObject;
        data.moreApps = ButtonOf("MoreApps", tapToStart, gm.GotoMoreGames).gameObject;
        gm.totalCoins = gm.totalCoinsOnMenu = Label("TotalCoins", tapToStart, "0");

        var settings = menu.settingsUI = Make("SettingsPanel", tapToStart.transform, active: false);
        menu.musicToggle = ToggleOf("Music", settings, true);
        menu.soundsToggle = ToggleOf("Sound", settings, true);
        ButtonOf("Tutorial", settings, gm.ShowTutorial);
        ButtonOf("HelpAndSupport", settings, menu.HelpAndSupportEnable);
        ButtonOf("Credits", settings, menu.CreditsEnable);
        ButtonOf("Exit", settings, menu.ExitUIPanel);
        ButtonOf("Terms", settings, menu.ShowTermsAndConditions);
        ButtonOf("Privacy", settings, menu.ShowPrivacyPolicies);
        menu.connectButtonText = Label("ConnectText", ButtonOf("Connect", settings, menu.LoginLogout).gameObject, "Connect");
        menu.userId = Label("UserId", settings, "XXXXXX");
        menu.userMail = Label("UserMail", settings, "XXXXXX");
        ButtonOf("Leaderboard", settings, menu.ShowLeaderboard);
        menu.helpAndSupportPanel = Make("HelpAndSupportPanel", tapToStart.transform, active: false);
        Label("HelpText", menu.helpAndSupportPanel, "Tap to jump, hold to flip, release to land.");
        ButtonOf("HelpClose", menu.helpAndSupportPanel, menu.HelpAndSupportDisable);
        menu.creditsPanel = Make("CreditsPanel", tapToStart.transform, active: false);
        Label("CreditsText", menu.creditsPanel, "Made by the Ski Racer team.");
        ButtonOf("CreditsClose", menu.creditsPanel, menu.CreditsDisable);

        var store = menu.storeUI = Make("StorePanel", tapToStart.transform, active: false);
        var packs = new Button[4];
        var prices = new Text[4];
        var descriptions = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            packs[i] = ButtonOf("Pack" + (i + 1), store);
            prices[i] = Label("Pack" + (i + 1) + "Price", packs[i].gameObject);
            descriptions[i] = Label("Pack" + (i + 1) + "Description", packs[i].gameObject);
        }
        (menu.purchaseItem_1, menu.purchaseItem_2, menu.purchaseItem_3, menu.purchaseItem_4) = (packs[0], packs[1], packs[2], packs[3]);
        (gm.coinPack1Price, gm.coinPack2Price, gm.coinPack3Price, gm.coinPack4Price) = (prices[0], prices[1], prices[2], prices[3]);
        (gm.coinPack1Description, gm.coinPack2Description, gm.coinPack3Description, gm.coinPack4Description) = (descriptions[0], descriptions[1], descriptions[2], descriptions[3]);
        ButtonOf("Restore", store, purchaseManager.RestorePurchases);
        ButtonOf("StoreExit", store, menu.ExitUIPanelWIthAds);

        menu.characterWindow = Make("CharacterWindow", tapToStart.transform, active: false);
        menu.boyToggle = ToggleOf("BoyToggle", menu.characterWindow, true);
        menu.girlToggle = ToggleOf("GirlToggle", menu.characterWindow, false);
        menu.gotoGame = ButtonOf("GoToGame", menu.characterWindow);

        var tutorial = data.tutorial = Make("Tutorial", canvas.transform, active: false);
        var tm = tutorial.AddComponent<TutorialManager>();
        tm.tutorialItems = new[] { "Tap to jump.", "Hold to flip.", "Release to land." }
            .Select((text, i) => Label("TutorialPage" + (i + 1), tutorial, text).gameObject).ToArray();
        ButtonOf("Next", tutorial, tm.NextItem);
        ButtonOf("Previous", tutorial, tm.PreviousItem);
        ButtonOf("CloseTutorial", tutorial, gm.DisableTutorial);

        var inGame = gm.inGameUI = Make("InGameUI", canvas.transform, active: false);
        score.scoreDisplay = Label("Score", inGame, "0");
        score.coinScoreDisplay = Label("Coins", inGame, "0");
        ButtonOf("Pause", inGame, gm.Pause);
        gm.powerUpMessage = Label("PowerUpMessage", inGame);
        gm.powerUpMessage.gameObject.SetActive(false);
        pc.magnetUI = Bar("MagnetUI", inGame, PowerupUIController.PowerupType.MAGNET_UI);
        pc.shieldUI = Bar("ShieldUI", inGame, PowerupUIController.PowerupType.SHIELD_UI);
        pc.lifeUI = gm.lifeUI = Bar("LifeUI", canvas, PowerupUIController.PowerupType.LIFE_UI);
        gm.youCrashedText = Label("YouCrashed", canvas).gameObject;

        var gameOver = gm.gameOverPanel = Make("GameOverPanel", canvas.transform, active: false);
        gm.deathCause = Label("DeathCause", gameOver);
        gm.gameOverPanelImage = Make("GameOverImage", gameOver.transform, active: false);
        gm.socialMessage = Label("SocialMessage", gameOver).gameObject;
        gm.socialMessage.SetActive(false);
        var continueAd = ButtonOf("ContinueAd", gameOver, gm.WatchAnAdToContinue).gameObject;
        Label("ContinueAdText", continueAd, "Continue For Free");
        gm.gameOverElementsWithAds = new[] { continueAd, ButtonOf("ContinueCoins", gameOver, gm.SpendCoinToContinue).gameObject, ButtonOf("MainMenu", gameOver, gm.GoToMainMenu).gameObject };
        foreach (var element in gm.gameOverElementsWithAds) element.SetActive(false);
        gm.notEnoughCoins = Label("NotEnoughCoins", gameOver, "Not enough coins").gameObject;
        gm.notEnoughCoins.SetActive(false);

        var pause = gm.gamePausePanel = Make("PausePanel", canvas.transform, active: false);
        gm.pauseMenuSocialMessage = Label("PauseMessage", pause);
        ButtonOf("Resume", pause, gm.Resume);
        ButtonOf("PauseMainMenu", pause, gm.RestartGame);
        gm.resumeTime = Label("ResumeTime", canvas);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button ButtonOf(string name, GameObject parent, UnityAction onClick = null)
    {
        var button = Make(name, parent.transform).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle ToggleOf(string name, GameObject parent, bool on)
    {
        var toggle = Make(name, parent.transform).AddComponent<Toggle>();
        toggle.isOn = on;
        return toggle;
    }

    static GameObject Bar(string name, GameObject parent, PowerupUIController.PowerupType type)
    {
        var bar = Make(name, parent.transform, active: false);
        var controller = bar.AddComponent<PowerupUIController>();
        controller.currentPowerup = type;
        controller.remainingAmount = Make(name.Replace("UI", "Fill"), bar.transform).AddComponent<Image>();
        return bar;
    }

    // a tagged piece of the slope with the components its scripts need
    static GameObject Piece(string kind, Transform parent, float x, float y)
    {
        var piece = Make(kind, parent, x, y, kind);
        var box = piece.AddComponent<BoxCollider2D>();
        box.isTrigger = kind != "Rock" && kind != "Wire";
        switch (kind)
        {
            case "Coin":
                Make("CoinSprite", piece.transform);
                piece.AddComponent<CoinController>();
                break;
            case "Rock":
                var rock = piece.AddComponent<RockDestructor>();
                rock.rockMainImage = Make("RockImage", piece.transform);
                rock.rockParts = Enumerable.Range(0, 3).Select(i =>
                {
                    var part = Make("RockPart", piece.transform, i * 0.5f, 0, active: false);
                    part.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
                    return part.AddComponent<Rigidbody2D>();
                }).ToArray();
                break;
            case "DeathPit":
                Make("RespawnPoint", piece.transform, 6, 3);
                break;
            case "IceUnit":
            case "Drop":
                piece.AddComponent<Rigidbody2D>().gravityScale = 0;
                if (kind == "Drop") piece.AddComponent<DropableController>();
                break;
            case "IceSpike":
                piece.tag = piece.name = "IceSpikes";
                piece.AddComponent<Rigidbody2D>().gravityScale = 0;
                Make("IceSpike", piece.transform, 0, 0, "IceSpike").AddComponent<BoxCollider2D>().isTrigger = true;
                break;
            case "Bird":
                piece.AddComponent<BirdController>().animator = piece.AddComponent<Animator>();
                break;
        }
        return piece;
    }
}
