/*
 * Drives the main menu screen. Initialize attaches click and value-change listeners to the menu's
 * buttons and toggles, and the public methods act as further UI handlers for panels, the
 * leaderboard, policy links and sign-in. The settings and store panels are exclusive overlays
 * tracked by two flags: opening one hides the title, the play button, the character-selection
 * button and the more-apps and rate prompts, and closing it restores them. Most handlers first
 * play the click sound when sound effects are on. Actions that need the network run inside
 * NetworkManager's connectivity coroutine, so they go ahead only when that check succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{

    public Button purchaseItem_1;
    public Button purchaseItem_2;
    public Button purchaseItem_3;
    public Button purchaseItem_4;

    public GameObject settingsUI;
    public GameObject storeUI;
    public Button settingButton;
    public Button storeButton;
    public Toggle musicToggle;
    public Toggle soundsToggle;
    bool isUIActive = false;
    /// <summary>
    /// These two flags record which overlay is open. Each button checks only its own flag, so
    /// pressing store while settings is open switches panels instead of closing.
    /// </summary>
    bool isSettingsUIActive = false;
    bool isStoreUIActive = false;

    public GameObject gameName;
    public GameObject playButton;

    public Button characterSelection;
    public Button gotoGame;
    public GameObject characterWindow;

    public Toggle boyToggle;
    public Toggle girlToggle;

    /// <summary>
    /// Set only by Initialize, and only when it is still empty.
    /// </summary>
    public static MenuManager instance;
    /// <summary>
    /// Filled in Initialize; BoyToggle and GirlToggle dereference it, so Initialize must run before
    /// either of them.
    /// </summary>
    PlayerController player;

    public GameObject helpAndSupportPanel;
    public GameObject creditsPanel;

    public Text userId;
    public Text userMail;
    public Text connectButtonText;

    /// <summary>
    /// Must be called before the menu is used, because this class has no Start or Awake doing this
    /// setup. NetworkManager.instance and GPGSManager.instance must already exist, since the first
    /// call uses both immediately.
    /// </summary>
    public void Initialize()
    {
        // Only the first MenuManager becomes instance and starts the sign-in info lookup. The
        // listener registration below sits outside this check and runs on every call, so a second
        // call would attach each listener a second time.
        if (instance == null)
        {
            instance = this;
            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if(value)
                {
                    // With a connection the user info is requested; without one the authenticated
                    // flag is set to false.
                    GPGSManager.instance.ProvideUserInfo();
                }
                else
                {
                    GPGSManager.instance.isAuthenticated = false;
                }
            }));
        }
        PurchaseItemsAddListeners();
        StoreButtonAddListener();
        SettingsButtonAddListener();
        SoundsAndMusicAddlisters();

        // FindObjectOfType returns the first active PlayerController it finds, or null if there is
        // none.
        player = FindObjectOfType<PlayerController>();
        // Opening the character window hides the settings, store and character buttons plus the
        // prompts; the gotoGame listener below undoes each of these steps.
        characterSelection.onClick.AddListener(() =>
        {
            if(AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            characterWindow.SetActive(true);
            settingButton.gameObject.SetActive(false);
            storeButton.gameObject.SetActive(false);
            characterSelection.GetComponent<Image>().enabled = false;
            // The rate prompt is toggled only while the app is unrated, so this menu never shows
            // it again once hasRatedApp is true.
            if(!GameDataManager.instance.gameData.hasRatedApp)
            {
                GameDataManager.instance.appRate.SetActive(false);
            }
            GameDataManager.instance.moreApps.SetActive(false);
            characterSelection.gameObject.SetActive(false);
        });
        gotoGame.onClick.AddListener(() =>
        {
            if(AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            characterWindow.SetActive(false);
            settingButton.gameObject.SetActive(true);
            storeButton.gameObject.SetActive(true);
            characterSelection.GetComponent<Image>().enabled = true;
            if (!GameDataManager.instance.gameData.hasRatedApp)
            {
                GameDataManager.instance.appRate.SetActive(true);
            }
            GameDataManager.instance.moreApps.SetActive(true);
            characterSelection.gameObject.SetActive(true);
        });

        // Both toggle listeners act only when the value is true. BoyToggle sets girlToggle off,
        // which calls girlToggle's listener with false, so that path only plays a second click.
        boyToggle.onValueChanged.AddListener((value) =>
        {
            if(AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            if(value)
            {
                BoyToggle();
            }
        });
        girlToggle.onValueChanged.AddListener((value) =>
        {
            if(AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            if(value)
            {
                GirlToggle();
            }
        });
    }
    /// <summary>
    /// Sets both toggles itself, so the pair stays exclusive whether the toggle calls it or other
    /// code calls it directly. The girl animator's object is turned off before player.animator is
    /// switched and the boy's object is turned on. The chosen avatar is then saved locally.
    /// </summary>
    public void BoyToggle()
    {
        boyToggle.isOn = true;
        girlToggle.isOn = false;
        player.girlAnimator.gameObject.SetActive(false);
        player.animator = player.boyAnimator;
        player.boyAnimator.gameObject.SetActive(true);
        GameDataManager.instance.gameData.currentAvatar = Avatars.REGULAR_BOY;
        GameDataManager.instance.SaveLocalMethod();
    }
    public void GirlToggle()
    {
        boyToggle.isOn = false;
        girlToggle.isOn = true;
        player.boyAnimator.gameObject.SetActive(false);
        player.animator = player.girlAnimator;
        player.girlAnimator.gameObject.SetActive(true);
        GameDataManager.instance.gameData.currentAvatar = Avatars.REGULAR_GIRL;
        GameDataManager.instance.SaveLocalMethod();
    }

    /// <summary>
    /// The analytics event is logged before the click sound and the state change, so every press is
    /// counted, whether it opens or closes the panel.
    /// </summary>
    private void SettingsButtonAddListener()
    {
        settingButton.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("Setting_Button");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            // A closed-settings press opens settings and clears the store flag, so from the store
            // view one press switches straight to settings.
            if (isSettingsUIActive == false)
            {
                isStoreUIActive = false;
                isSettingsUIActive = true;
                settingsUI.SetActive(true);
                storeUI.SetActive(false);
                gameName.SetActive(false);
                playButton.SetActive(false);
                AnalyticsManager.LogEvent("Setting_Screen");
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(false);
                }
                GameDataManager.instance.moreApps.SetActive(false);
                characterSelection.gameObject.SetActive(false);
            }
            else
            {
                // Closing returns to the home view: both panels are hidden and the title, play
                // button, character button and prompts come back.
                isSettingsUIActive = false;
                isSettingsUIActive = false;
                settingsUI.SetActive(false);
                storeUI.SetActive(false);
                gameName.SetActive(true);
                playButton.SetActive(true);
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(true);
                }
                GameDataManager.instance.moreApps.SetActive(true);
                characterSelection.gameObject.SetActive(true);
            }
        });
    }

    private void StoreButtonAddListener()
    {
        storeButton.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("Store_Button");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            // Mirrors the settings listener: a first press opens the store and clears the settings
            // flag, and a second press returns to the home view.
            if (isStoreUIActive == false)
            {
                isSettingsUIActive = false;
                isStoreUIActive = true;
                settingsUI.SetActive(false);
                storeUI.SetActive(true);
                gameName.SetActive(false);
                playButton.SetActive(false);
                AnalyticsManager.LogEvent("Store_Screen");
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(false);
                }
                GameDataManager.instance.moreApps.SetActive(false);
                characterSelection.gameObject.SetActive(false);
            }
            else
            {
                isSettingsUIActive = false;
                isStoreUIActive = false;
                settingsUI.SetActive(false);
                storeUI.SetActive(false);
                gameName.SetActive(true);
                playButton.SetActive(true);
                if (!GameDataManager.instance.gameData.hasRatedApp)
                {
                    GameDataManager.instance.appRate.SetActive(true);
                }
                GameDataManager.instance.moreApps.SetActive(true);
                characterSelection.gameObject.SetActive(true);
            }
        });
    }

    private void SoundsAndMusicAddlisters()
    {
        // The click check reads isSFXOn before ChangeSFXStatus or ChangeMusicStatus runs, so the
        // click depends on the sound setting as it was before this change.
        musicToggle.onValueChanged.AddListener(value =>
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            AudioManager.instance.ChangeMusicStatus(musicToggle);
        });
        soundsToggle.onValueChanged.AddListener(value =>
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            AudioManager.instance.ChangeSFXStatus(soundsToggle);
        });
    }

    /// <summary>
    /// Each pack button logs its own analytics event, plays the click and then starts a
    /// connectivity check. The purchase call is made only if that check succeeds; when it fails,
    /// the check's toast on Android is the only feedback.
    /// </summary>
    private void PurchaseItemsAddListeners()
    {
        purchaseItem_1.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_1_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f); 
            }
            // The coroutine runs on this MonoBehaviour, so disabling or destroying the menu object
            // stops the check before the callback fires.
            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    PurchaseManager.instance.PuchaseCoinPack1At099();
                }
            }));
        });
        purchaseItem_2.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_2_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    PurchaseManager.instance.PuchaseCoinPack2At499();
                }
            }));
        });
        purchaseItem_3.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_3_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if(value)
                {
                    PurchaseManager.instance.PuchaseCoinPack3At1999();
                }
            }));
        });
        purchaseItem_4.onClick.AddListener(() =>
        {
            AnalyticsManager.LogEvent("IAP_Pack_4_Click");
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
            }
            StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
            {
                if (value)
                {
                    PurchaseManager.instance.PuchaseCoinPack4At4999();
                }
            }));
        });
    }


    /// <summary>
    /// A full reset to the home view that also closes the credits and help panels and clears both
    /// overlay flags, so the next settings or store press opens its panel.
    /// </summary>
    public void ExitUIPanel()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        isSettingsUIActive = false;
        isStoreUIActive = false;
        settingsUI.SetActive(false);
        storeUI.SetActive(false);
        gameName.SetActive(true);
        playButton.SetActive(true);
        creditsPanel.SetActive(false);
        helpAndSupportPanel.SetActive(false);
        if (!GameDataManager.instance.gameData.hasRatedApp)
        {
            GameDataManager.instance.appRate.SetActive(true);
        }
        GameDataManager.instance.moreApps.SetActive(true);
        characterSelection.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does the same reset as ExitUIPanel and then requests an interstitial ad once the home view
    /// is restored.
    /// </summary>
    public void ExitUIPanelWIthAds()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        isSettingsUIActive = false;
        isStoreUIActive = false;
        settingsUI.SetActive(false);
        storeUI.SetActive(false);
        gameName.SetActive(true);
        playButton.SetActive(true);
        creditsPanel.SetActive(false);
        helpAndSupportPanel.SetActive(false);
        if (!GameDataManager.instance.gameData.hasRatedApp)
        {
            GameDataManager.instance.appRate.SetActive(true);
        }
        GameDataManager.instance.moreApps.SetActive(true);
        characterSelection.gameObject.SetActive(true);

        AdsManager.instance.ShowInterstitialVideo();
    }

    /// <summary>
    /// The leaderboard opens only after the connectivity check succeeds.
    /// </summary>
    public void ShowLeaderboard()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
        {
            if (value)
            {
                GPGSManager.instance.ShowLearboard();
            }
        }));
    }

    /// <summary>
    /// The analytics event is logged after the panel is shown; closing the panel logs nothing.
    /// </summary>
    public void HelpAndSupportEnable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        helpAndSupportPanel.SetActive(true);
        AnalyticsManager.LogEvent("Help_And_Support_Screen");
    }
    public void HelpAndSupportDisable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        helpAndSupportPanel.SetActive(false);
    }
    public void CreditsEnable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        creditsPanel.SetActive(true);
        AnalyticsManager.LogEvent("Credit_Screen");
    }
    public void CreditsDisable()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        creditsPanel.SetActive(false);
    }

    /// <summary>
    /// Unlike ShowPrivacyPolicies, this opens its page directly, with no click sound and no
    /// connectivity check.
    /// </summary>
    public void ShowTermsAndConditions()
    {
        Application.OpenURL("https://www.publisher-site.example");
    }
    public void ShowPrivacyPolicies()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
        {
            if(value)
            {
                Application.OpenURL("https://privacy-pages.example/");
            }
        }));
    }

    /// <summary>
    /// Writes the three labels as given; LogoutGPGS calls it with placeholder values and "Connect".
    /// </summary>
    public void ShowUserInfo(string id, string mail, string connection)
    {
        userId.text = id;
        userMail.text = mail;
        connectButtonText.text = connection;
    }
    /// <summary>
    /// Signs out if already authenticated; otherwise marks the status as RETRYING before starting
    /// the sign-in. Neither branch runs when the connectivity check fails.
    /// </summary>
    public void LoginLogout()
    {
        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.click, 1f);
        }
        StartCoroutine(NetworkManager.instance.CheckInternetConnection((value) =>
        {
            if(value)
            {
                if(GPGSManager.instance.IsAuthenticated())
                {
                    LogoutGPGS();
                }
                else
                {
                    GameDataManager.instance.gameData.currentGPGSStatus = GPGS_FaliedStatus.RETRYING;
                    LoginGPGS();
                }
            }
        }));
    }
    /// <summary>
    /// The initialization coroutine is started on this object, so it ends early if the menu object
    /// is disabled or destroyed.
    /// </summary>
    public void LoginGPGS()
    {
        StartCoroutine(GPGSManager.instance.InitializeGPGS());
    }
    /// <summary>
    /// After signing out, the stored status is set to SUCCESSFUL_EARLIER and the labels are reset
    /// to placeholders.
    /// </summary>
    public void LogoutGPGS()
    {
        GPGSManager.instance.Logout();
        GameDataManager.instance.gameData.currentGPGSStatus = GPGS_FaliedStatus.SUCCESSFUL_EARLIER;
        ShowUserInfo("XXXXXX", "XXXXXX", "Connect");
    }

    void Update()
    {
        
    }
}
