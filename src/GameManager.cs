/*
 * Drives a run of the game from the tap-to-start menu through death, continue and pause, and
 * tracks how many rewarded ads the player must watch to continue. Update reads a static GameStates
 * value that moves play from the first tap into a running state. GameContinueStuffs re-enters that
 * state after a continue so Update restarts the player. On death, AdsCalculation sets the ad
 * requirement and the game-over panel appears in timed steps. A continue is paid for with coins
 * through GameDataManager or earned by watching ads. Ad counters live in AdsData, which is saved
 * to its own file and reset on a 12- and 24-hour schedule when loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    #region Public Variables
    /// <summary>
    /// A destroyed earlier instance compares equal to null under Unity's object equality, so the
    /// manager in a reloaded scene takes over in Awake.
    /// </summary>
    public static GameManager instance = null;
    public GameObject lifeUI;
    public int coinToBeSpendForRestart = 10;
    /// <summary>
    /// Gates Update: while this is false in CONTINUE_PLAYING, the next frame hides the start prompt
    /// and schedules StartGame.
    /// </summary>
    public bool tappedToPlay = false;
    public GameObject tapToStart;
    public GameObject youCrashedText;
    public Text deathCause;
    public Text deathText;
    public GameObject gameOverPanel;
    public GameObject gameOverPanelImage;
    public GameObject socialMessage;
    public GameObject[] gameOverElementsWithAds;
    public SocialMessages socialMessages;
    public SocialMessageContainter messages;
    /// <summary>
    /// Static, so it survives scene reloads. GoToMainMenu resets it to FIRST_TIME_PLAYING before
    /// reloading.
    /// </summary>
    public static GameStates currentGameState;
    public Text powerUpMessage;
    public GameObject inGameUI;
    public Text totalCoins;
    public GameObject notEnoughCoins;
    #endregion

    #region Privte Variables
    /// <summary>
    /// Set by PlayButton and consumed by Update in the FIRST_TIME_PLAYING state.
    /// </summary>
    private bool pressedPlay;
    PlayerController playerController;
    #endregion





    /// <summary>
    /// Ad counters, stored apart from GameData. dateTime marks the last reset and firstDailyLaunch
    /// the start of the current 24-hour window. adsRemained is the number of ads one continue
    /// needs, watchedAds counts progress toward it, and deathTimes rises each time a rewarded ad
    /// completes.
    /// </summary>
    [Serializable]
    public struct AdsData
    {
        public DateTime dateTime;
        public DateTime firstDailyLaunch;
        public int adsRemained;
        public int watchedAds;
        public int deathTimes;
        public AdsData(DateTime dateTime, DateTime firstLaunchTime, int remained = 0, int watched = 0, int deaths = 0)
        {
            this.dateTime = dateTime;
            this.firstDailyLaunch = firstLaunchTime;
            this.adsRemained = remained;
            this.watchedAds = watched;
            this.deathTimes = deaths;

        }
    }

    /// <summary>
    /// The timestamps are taken when the component is created. FileSetup in Awake then writes this
    /// value to disk or replaces it with the saved one.
    /// </summary>
    public AdsData adsData = new AdsData(System.DateTime.UtcNow, System.DateTime.UtcNow, 0, 0, 0);

    public GameObject noInternetPopup;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            SetTargetFrameRate();
            SetTrasparencyLayerDefault();
            playerController = FindObjectOfType<PlayerController>();
            socialMessages = Resources.Load("Social Messages") as SocialMessages;
            // Runs synchronously up to its first yield, so adsData is loaded or created before any
            // Start method runs.
            StartCoroutine(FileSetup());
        }
        else
            Destroy(gameObject);








    }
    private void SetTargetFrameRate()
    {
        Application.targetFrameRate = 60;
    }
    void SetTrasparencyLayerDefault()
    {
        Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
    }
    // Use this for initialization
    void Start()
    {
        deathText = youCrashedText.GetComponent<Text>();
        messages = FindObjectOfType<SocialMessageContainter>();


    }


    #region Product Tags
    public Text coinPack1Price;
    public Text coinPack1Description;
    public Text coinPack2Price;
    public Text coinPack2Description;
    public Text coinPack3Price;
    public Text coinPack3Description;
    public Text coinPack4Price;
    public Text coinPack4Description;
    /// <summary>
    /// Fills the four shop entries with the price and description strings PurchaseManager returns
    /// for each coin pack id.
    /// </summary>
    public void SetProductData()
    {
        coinPack1Price.text = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack1At099_1000coins);
        coinPack1Description.text = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack1At099_1000coins);
        coinPack2Price.text = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack2At499_5300coins);
        coinPack2Description.text = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack2At499_5300coins);
        coinPack3Price.text = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack3At1999_23000coins);
        coinPack3Description.text = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack3At1999_23000coins);
        coinPack4Price.text = PurchaseManager.GetLocalizedPrice(PurchaseManager.coinPack4At4999_62500coins);
        coinPack4Description.text = PurchaseManager.GetLocalizedDescription(PurchaseManager.coinPack4At4999_62500coins);
    }
    #endregion
    // Update is called once per frame
    void Update()
    {

        switch (currentGameState)
        {
            case GameStates.FIRST_TIME_PLAYING:
                // First tap of a session: moves straight to CONTINUE_PLAYING with tappedToPlay
                // already true, so the CONTINUE_PLAYING case below does not schedule StartGame a
                // second time.
                if (!tappedToPlay && pressedPlay)
                {
                    currentGameState = GameStates.CONTINUE_PLAYING;
                    tappedToPlay = true; // IMPORTANT FOR THIS LOGIC CAREFULLY SET VALUE
                    pressedPlay = false;
                    tapToStart.SetActive(false);
                    deathText.text = string.Empty;
                    lifeUI.SetActive(true);
                    // StartGame runs half a second later, after the prompt has been hidden.
                    Invoke("StartGame", 0.5f);
                    inGameUI.SetActive(true);
                   
                }
                break;
            case GameStates.GAMEOVER_MENU:

                break;
            case GameStates.CONTINUE_PLAYING:
                // Reached after GameContinueStuffs clears tappedToPlay. It restarts the player 0.5
                // s later without showing inGameUI, because the continue methods enable that
                // themselves.
                if (!tappedToPlay)
                {
                    tappedToPlay = true;
                    tapToStart.SetActive(false);
                    deathText.text = string.Empty;
                    lifeUI.SetActive(true);
                    Invoke("StartGame", 0.5f);
                }
                break;
        }
    }


    #region Galtaro_Tutorial_UI_Handler

    #region Menu
    public bool tutorialFromSettings=false;
    public Text totalCoinsOnMenu;
    public void PlayButton()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        }
        pressedPlay = true;

        AnalyticsManager.LogEvent("Play_Button");
    }
    void StartGame() // called on start of a new game 
    {
        // Called through Invoke by name, so renaming it breaks the delayed calls in Update.
        playerController.currentPlayerState = PlayerStates.PLAYER_RUNNING;
        playerController.deathPitRespawn = false;
        AnalyticsManager.LogEvent("Game_Screen");
        NetworkManager.instance.TutPrefs();
    }

    #endregion
    public void FromTutDisable() //both game and menu
    {
       

        // GetInt returns 0 when the key was never set, so this branch runs only the first time a
        // tutorial is closed.
        if (PlayerPrefs.GetInt("tutorialSeen") == 0)
        {
            PlayerPrefs.SetInt("tutorialSeen", 1);
            // When the tutorial was opened from settings, closing it only clears the flag.
            // Otherwise play begins at once, with the same UI changes as the first tap but without
            // scheduling StartGame.
            if (tutorialFromSettings)
            {
                tutorialFromSettings = false;
            }
            else
            {
                currentGameState = GameStates.CONTINUE_PLAYING;
                tappedToPlay = true;
                pressedPlay = false;
                tapToStart.SetActive(false);
                deathText.text = string.Empty;
                lifeUI.SetActive(true);
                inGameUI.SetActive(true);
            }

        }
    }
    public void DeathInitiation(string deathMessage)
    {
        playerController.AnimationSetBool(true, false, false);
        // Runs first so the continue label is ready before InitiateGameOverPanel shows it.
        AdsCalculation();
        powerUpMessage.text = string.Empty;
        deathText.text = deathMessage;
        deathCause.text = deathMessage;
        // Refills the life indicator to full before hiding it, so it starts full after a continue.
        lifeUI.GetComponent<PowerupUIController>().remainingAmount.GetComponent<Image>().fillAmount = 1;
        lifeUI.SetActive(false);
        inGameUI.SetActive(false);
        ScoreManager.instance.UpdateCoinCount();
        totalCoinsOnMenu.text = GameDataManager.instance.gameData.totalCoins.ToString();
        StartCoroutine(InitiateGameOverPanel());
    }
    /// <summary>
    /// Uses scaled time: the panel appears at 0.5 s, the death text clears and the image shows at
    /// 1.0 s, and a random social message and the continue buttons appear at 2.0 s.
    /// </summary>
    IEnumerator InitiateGameOverPanel()
    {
        yield return new WaitForSeconds(.5f);
        gameOverPanel.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        deathText.text = string.Empty;
        GameOverPanelImageEffect();
        yield return new WaitForSeconds(1f);
        socialMessage.SetActive(true);
        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to Count
        // - 1.
        socialMessage.GetComponent<Text>().text = socialMessages.messages[UnityEngine.Random.Range(0, socialMessages.messages.Count)];
        foreach (GameObject go in gameOverElementsWithAds)
        {
            go.SetActive(true);
        }
        AnalyticsManager.LogEvent("Result_Screen");
        yield return 0;
    }
    void GameOverPanelImageEffect()
    {
        gameOverPanelImage.SetActive(true);

    }
    public void ChangeRateStatus()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        }
        // Saved immediately so the rate prompt stays hidden on later launches, since
        // GameDataManager.Start checks this flag.
        GameDataManager.instance.gameData.hasRatedApp = true;
        GameDataManager.instance.SaveLocalMethod();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.skiracer");
        GameDataManager.instance.appRate.SetActive(false);
    }
    public void GotoMoreGames()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        }
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
  


    public void ShowTutorial()
    {
        // Marks the tutorial as opened from settings, so FromTutDisable only clears the flag
        // instead of starting play.
        tutorialFromSettings = true;
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        }

        tapToStart.SetActive(false);
        GameDataManager.instance.tutorial.SetActive(true);

    }
    public void DisableTutorial()
    {
        Time.timeScale = 1f;
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        }

        tapToStart.SetActive(true);
        GameDataManager.instance.tutorial.SetActive(false);
        FromTutDisable();
    }
    #endregion
    #region Galtaro_Ads_Addons
    public IEnumerator FileSetup()
    {
        // A missing file is created from the current adsData. An existing file is loaded, which
        // may also reset the counters and show an interstitial.
        if (!File.Exists(DataPath()))// check if file doesnt exist make it and set values to default
        {
            FileStream fileStream = File.Create(DataPath());
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(fileStream, adsData);
            fileStream.Close();
        }
        else if (File.Exists(DataPath()))
        {
            LoadAdsData();



        }
        yield return 0;


    }
    static string DataPath()
    {
        return Application.persistentDataPath + "/ski-racer-ads-data";

    }
    void SaveAdsData()
    {
        FileStream fileStream = File.Open(DataPath(), FileMode.Create);
        BinaryFormatter bf = new BinaryFormatter();

        bf.Serialize(fileStream, adsData);
        fileStream.Close();
    }
    void LoadAdsData()
    {
        using (FileStream fileStream = File.Open(DataPath(), FileMode.Open))
        {
            BinaryFormatter bf = new BinaryFormatter();

            adsData = (AdsData)bf.Deserialize(fileStream);
        }
        // Resets happen when the last reset is 12 or more hours old. Example: a last reset 13 h
        // ago with the window started 20 h ago keeps the window start and zeroes the counters. If
        // the window started 30 h ago, a new window also starts now.
        if ((DateTime.UtcNow - adsData.dateTime).TotalHours >= 12)
        {
            if ((DateTime.UtcNow - adsData.firstDailyLaunch).TotalHours >= 24)
            {
                adsData = new AdsData(DateTime.UtcNow, DateTime.UtcNow);
            }
            else
            {
                adsData = new AdsData(DateTime.UtcNow, adsData.firstDailyLaunch);
            }

            SaveAdsData();
        }
        // A reset stamps dateTime with now, so an interstitial is attempted only when the last
        // reset is between 1 minute and 12 hours old. Any exception is caught and logged.
        if ((DateTime.UtcNow - adsData.dateTime).TotalMinutes >= 1)
        {

            try
            {
                AdsManager.instance.ShowInterstitialVideoText_One_436();
            }
            catch
            {
                Debug.Log("AdsManager Not Loaded");
            }

        }
    }
    private void OnDisable()
    {
        // Saves the counters whenever the component is disabled, including when the scene reloads.
        SaveAdsData();
    }

    private void AdsCalculation()
    {
        // Maps deaths to the ads needed: 3 or fewer gives 1, 4 to 6 gives 2, and 7 or more gives
        // 3. Example: deathTimes 5 sets 2, and with watchedAds at 0 the label reads Continue For
        // Free 0/2.
        if (adsData.deathTimes <= 3)
        {
            adsData.adsRemained = 1;

        }
        else if (adsData.deathTimes >= 4 && adsData.deathTimes <= 6)
        {
            adsData.adsRemained = 2;

        }
        else if (adsData.deathTimes >= 7 && adsData.deathTimes <= 9)
        {
            adsData.adsRemained = 3;
        }
        else if (adsData.deathTimes >= 10)
        {
            adsData.adsRemained = 3;
        }
        // The first element of gameOverElementsWithAds must hold the continue label as its first
        // child.
        var continueText = gameOverElementsWithAds[0].transform.GetChild(0).GetComponent<Text>();
        if (adsData.adsRemained <= 1)
        {
            continueText.text = "Continue For Free ";
        }
        else
        {
            continueText.text = "Continue For Free " + adsData.watchedAds + "/" + adsData.adsRemained;
        }
        SaveAdsData();
    }
    public void WatchAnAdToContinue()
    {
        StartCoroutine(NetworkManager.instance.CheckInternetConnection(value =>
     {
         if (value)
         {
             //net on
             AdsManager.instance.ShowRewardVideo();
         }
     }));














    }

    public void OnWatchAdComplete()
    {
        // deathTimes rises for each completed ad, not for each death, so watching ads raises the
        // requirement for later continues.
        adsData.deathTimes = adsData.deathTimes + 1;
        adsData.watchedAds = adsData.watchedAds + 1;
        // Example: with adsRemained 2, watchedAds goes from 1 to 2, matches, resumes play and
        // resets the count to 0. With adsRemained 1, every ad continues at once.
        if (adsData.adsRemained == adsData.watchedAds)
        {
            GameContinueStuffs();
            adsData.watchedAds = 0;
            inGameUI.SetActive(true);


        }
        var continueText = gameOverElementsWithAds[0].transform.GetChild(0).GetComponent<Text>();
        if (adsData.adsRemained <= 1)
        {
            continueText.text = "Continue For Free ";
        }
        else
        {
            continueText.text = "Continue For Free " + adsData.watchedAds + "/" + adsData.adsRemained;
        }
        isGamePaused = false;
        SaveAdsData();
    }
    public void SpendCoinToContinue()
    {
        Debug.Log("GameDataManager.instance.gameData.totalCoins : " + GameDataManager.instance.gameData.totalCoins);
        // Example: with 25 coins, 10 are deducted and 15 are saved. With 5 coins, the shortage
        // message shows for 1.5 s.
        if (GameDataManager.instance.gameData.totalCoins >= coinToBeSpendForRestart)
        {
            GameDataManager.instance.gameData.totalCoins = GameDataManager.instance.gameData.totalCoins - coinToBeSpendForRestart;
            GameDataManager.instance.SaveLocalMethod();
            ScoreManager.instance.UpdateCoinScoreBoard();


            GameContinueStuffs();
            inGameUI.SetActive(true);
        }
        else
        {
            notEnoughCoins.SetActive(true);
            Invoke("DisableCoinMessage", 1.5f);
        }
    }
    public void DisableCoinMessage()
    {
        notEnoughCoins.SetActive(false);
    }
    public void GameContinueStuffs()
    {
        currentGameState = GameStates.CONTINUE_PLAYING;
        // Clearing tappedToPlay in CONTINUE_PLAYING makes Update schedule StartGame on the next
        // frame.
        tappedToPlay = false;
        foreach (GameObject go in gameOverElementsWithAds)
        {
            go.SetActive(false);
        }
        socialMessage.SetActive(false);
        gameOverPanelImage.SetActive(false);
        gameOverPanel.SetActive(false);
    }
    public void GoToMainMenu()
    {
        ScoreManager.instance.UpdateCoinCount();
        // Coins are refreshed and an interstitial is requested before the scene reloads and this
        // instance is replaced.
        AdsManager.instance.ShowInterstitialVideoText_Two_382();
        currentGameState = GameStates.FIRST_TIME_PLAYING;
        tappedToPlay = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void PowerUp(string message)
    {
        powerUpMessage.text = message;
        powerUpMessage.gameObject.SetActive(true);
        Invoke("PowerUpMessageDisable", 1.5f);

    }
    private void PowerUpMessageDisable()
    {

        powerUpMessage.gameObject.SetActive(false);
    }
    #endregion

    public void UpdateTotalCoinsInMenu(int coins)
    {
        totalCoins.text = coins.ToString();
    }


    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrent = new PointerEventData(EventSystem.current);
        eventDataCurrent.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrent, results);
        return results.Count > 0;
    }
    // game pause
    public GameObject gamePausePanel;

    public bool isGamePaused = false;
    public Text resumeTime;
    public Text pauseMenuSocialMessage;
    public void Pause()
    {
        // The guard prevents double pausing, for example when OnApplicationPause follows a manual
        // pause.
        if (!isGamePaused)
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click);
            }
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.skiSoundSource.Stop();
            }
            isGamePaused = true;
            inGameUI.SetActive(false);
            gamePausePanel.SetActive(true);
            pauseMenuSocialMessage.text = socialMessages.messages[UnityEngine.Random.Range(0, socialMessages.messages.Count)];
            // A timeScale of zero freezes scaled time, which is why ResumeRoutine waits in real
            // time.
            Time.timeScale = 0;
            AnalyticsManager.LogEvent("Pause_Screen");
        }
    }

    public void Resume()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        }
        AdsManager.instance.ShowInterstitialText();
        inGameUI.SetActive(true);
        gamePausePanel.SetActive(false);
       
        StartCoroutine(ResumeRoutine());
    }

    /// <summary>
    /// Counts 3, 2, 1 in real-time steps of 0.5 s, 1.5 s in all, before restoring timeScale. Scaled
    /// waits would never finish while timeScale is 0.
    /// </summary>
    IEnumerator ResumeRoutine()
    {
        resumeTime.text = "3";
        yield return new WaitForSecondsRealtime(.5f);
        resumeTime.text = "2";
        yield return new WaitForSecondsRealtime(.5f);
        resumeTime.text = "1";
        yield return new WaitForSecondsRealtime(.5f);
        resumeTime.text = string.Empty;
        Time.timeScale = 1;
        isGamePaused = false;
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.skiSoundSource.Play();
        }

    }
    void OnApplicationPause(bool pause)
    {

        // Leaving the app pauses the game unless the player is in PLAYER_HIT or the game is
        // already paused.
        if (pause && playerController.currentPlayerState != PlayerStates.PLAYER_HIT)
        {
            if (isGamePaused)
            {
                return;
            }

            Pause();
        }
    }

    public void RestartGame()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click);
        }
        // Restores timeScale before reloading, since it is a global setting that a scene reload
        // does not reset.
        Time.timeScale = 1;
        GoToMainMenu();
    }
}
