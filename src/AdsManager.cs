/*
 * Keeps one persistent ad controller that starts the Google Mobile Ads SDK, loads five
 * interstitial slots and one rewarded video, and reports each ad's lifecycle through
 * AnalyticsManager.LogEvent under a numbered placement name. The first Awake claims the static
 * instance and runs InitializeAds, which builds every ad object and subscribes the logging
 * handlers. Each public Show method plays its ad only if it is loaded, then calls the matching
 * Request method so a new ad starts loading. A granted reward goes to
 * GameManager.instance.OnWatchAdComplete.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Filled only by RequestBanner, which anchors a standard-size banner to the top edge.
    /// </summary>
    private BannerView bannerView;
    /// <summary>
    /// Each Request method replaces its interstitial field with a new object. For that reason the
    /// handlers are attached there rather than once in InitializeAds.
    /// </summary>
    private InterstitialAd interstitial;
    private InterstitialAd interstitialText;
    private InterstitialAd interstitialVideo;
    /// <summary>
    /// Its events are logged as placement 1, and those of the _Two field below as placement 3.
    /// </summary>
    private InterstitialAd interstitialVideoText_One;
    private InterstitialAd interstitialVideoText_Two;

    /// <summary>
    /// Taken from RewardBasedVideoAd.Instance and not rebuilt per load. Its handlers are attached
    /// only once, in InitializeAds.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;

    public static AdsManager instance;

    void Awake()
    {
        // A later AdsManager finds instance already set and destroys its own GameObject, so the
        // ads are set up once.
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            // StartCoroutine runs InitializeAds at once up to its yield, so every ad is requested
            // during this Awake. The Show methods dereference fields filled there.
            StartCoroutine(InitializeAds());
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    // Start is called before the first frame update
    public void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator InitializeAds()
    {
        string appId = "YOUR_ADMOB_APP_ID";

        MobileAds.Initialize(appId);

        //initialize videos
        RequestInterstitial();
        RequestInterstitialText();
        RequestInterstitialVideo();
        RequestInterstitialTextVideo_One_436();
        RequestInterstitialTextVideo_Two_382();
        // Must be assigned before the subscriptions below and before RequestRewardBasedVideo. That
        // method calls LoadAd on this field and would hit a null reference otherwise.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        //add event listeners reward video
        rewardBasedVideo.OnAdRewarded += RewardBasedVideoRewarded;
        rewardBasedVideo.OnAdStarted += RewardBasedVideoStarted;
        rewardBasedVideo.OnAdOpening += RewardBasedVideoOpening;
        rewardBasedVideo.OnAdClosed += RewardBasedVideoClosed;
        rewardBasedVideo.OnAdCompleted += RewardBasedVideoCompelted;
        rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdLeavingApplication += RewardBasedVideoLeavApplication;
        rewardBasedVideo.OnAdLoaded += RewardBasedVideoLoaded;

        // call for request of video.
        RequestRewardBasedVideo();

        // All setup has already run by this point; the coroutine just ends a frame later.
        yield return null;
    }


    #region firebase log events for rewardedVideoAds
    /// <summary>
    /// Rewarded video events are logged as placement 5. While analytics is not ready,
    /// AnalyticsManager.LogEvent drops the event and restarts Firebase setup instead, so early
    /// events can go unrecorded.
    /// </summary>
    void RewardBasedVideoLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Loaded");
    }

    void RewardBasedVideoLeavApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Leave_Application");
    }

    void RewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Falied_To_Load");
    }

    private void RewardBasedVideoCompelted(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Completed");
    }

    private void RewardBasedVideoClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Closed");
    }

    private void RewardBasedVideoOpening(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Opening");
    }

   void RewardBasedVideoStarted(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_5_Started");
    }
    #endregion

    #region firebase log events for interstitialTextVideo(2 placments)
    /// <summary>
    /// Events from interstitialVideoText_Two are logged as placement 3, and those from
    /// interstitialVideoText_One below as placement 1.
    /// </summary>
    void InterstitialVideoText_2_382_AdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Leave_Apllication");
    }

    void InterstitialVideoText_2_382_AdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Loaded");
    }

    void InterstitialVideoText_2_382_AdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Failed_To_Load");
    }

    void InterstitialAdVideoText_2_382_Opened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Opened");
    }

    void InterstitialVideoText_2_382_AdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_3_Closed");
    }

    void InterstitialVideoText_1_436_AdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Leave_Application");
    }

    void InterstitialVideoText_1_436_AdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Loaded");
    }

    void InterstitialVideoText_1_436_AdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Failed_To_Load");
    }

    void InterstitialAdVideoText_1_436_Opened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Opened");
    }

    void InterstitialVideoText_1_436_AdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_1_Closed");
    }
    #endregion

    #region firebase log events for interstitialVideo
    /// <summary>
    /// Events from interstitialVideo are logged as placement 2.
    /// </summary>
    void InterstitialVideoAdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Leave_Application");
    }

    void InterstitialVideoAdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Loaded");
    }

    void InterstitialVideoAdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Failed_To_Load");
    }

    void InterstitialAdVideoOpened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Opened");
    }

    void InterstitialVideoAdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_2_Closed");
    }
    #endregion

    #region firebase log events for interstitialText
    /// <summary>
    /// Events from interstitialText are logged as placement 4. The plain interstitial field gets no
    /// handlers, so nothing is logged for it.
    /// </summary>
    void InterstitialTextAdLeaveApplication(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Leave_application");
    }

    void InterstitialTextAdLoaded(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Loaded");
    }

    void InterstitialTextAdFaiedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Failed_To_Load");
    }

    void InterstitialAdTextOpened(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Opened");
    }

    private void InterstitialTextAdClosed(object sender, EventArgs e)
    {
        AnalyticsManager.LogEvent("Placement_4_Closed");
    }
    #endregion

    #region functions to show the ads 
    /// <summary>
    /// Shows the video if one is ready and otherwise only writes to the console. Either way it asks
    /// for the next video right away, while a shown video may still be on screen.
    /// </summary>
    public void ShowRewardVideo()
    {
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
        else
        {
            Debug.Log("Reward Video Not Available");
        }
        
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// The interstitial Show methods below follow this same pattern. If the ad is not ready, the
    /// Request call discards the object still loading and starts over with a new one.
    /// </summary>
    public void ShowInterstitial()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            Debug.Log("Interstitial Ads Not Available");
        }

        // Runs after a successful Show too, so the field stops referring to the ad being
        // displayed.
        RequestInterstitial();
    }

    public void ShowInterstitialText()
    {
        if (this.interstitialText.IsLoaded())
        {
            this.interstitialText.Show();
        }
        else
        {
            Debug.Log("Interstitial Text Ads Not Available");
        }

        RequestInterstitialText();
    }

    public void ShowInterstitialVideo()
    {
        if (this.interstitialVideo.IsLoaded())
        {
            this.interstitialVideo.Show();
        }
        else
        {
            Debug.Log("Interstitial Video Ads Not Available");
        }

        RequestInterstitialVideo();
    }

    public void ShowInterstitialVideoText_One_436()
    {
        if (this.interstitialVideoText_One.IsLoaded())
        {
            this.interstitialVideoText_One.Show();
        }
        else
        {
            Debug.Log("Interstitial Video + Text Ads (1) Not Available");
        }

        RequestInterstitialTextVideo_One_436();
    }

    public void ShowInterstitialVideoText_Two_382()
    {
        if (this.interstitialVideoText_Two.IsLoaded())
        {
            this.interstitialVideoText_Two.Show();
        }
        else
        {
            Debug.Log("Interstitial Video + Text (2) Ads Not Available");
        }

        RequestInterstitialTextVideo_Two_382();
    }

    #endregion

    #region Ads Requests methods
    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-3940256099942544/6300978111";


        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();

        this.bannerView.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        string interstitialId = "ca-app-pub-3940256099942544/1033173712";

        // Unlike the other interstitials, this one gets no event handlers.
        this.interstitial = new InterstitialAd(interstitialId);

        AdRequest request = new AdRequest.Builder().Build();

        this.interstitial.LoadAd(request);
    }

    private void RequestInterstitialText()
    {
        string interstitialTextId = "YOUR_INTERSTITIAL_TEXT_AD_UNIT_ID";

        // A new object per call means the handlers added below belong only to this load. The
        // dropped object keeps its own subscriptions.
        this.interstitialText = new InterstitialAd(interstitialTextId);

        //add event listeners interstitial text
        interstitialText.OnAdClosed += InterstitialTextAdClosed;
        interstitialText.OnAdOpening += InterstitialAdTextOpened;
        interstitialText.OnAdFailedToLoad += InterstitialTextAdFaiedToLoad;
        interstitialText.OnAdLoaded += InterstitialTextAdLoaded;
        interstitialText.OnAdLeavingApplication += InterstitialTextAdLeaveApplication;

        AdRequest request = new AdRequest.Builder().Build();

        this.interstitialText.LoadAd(request);
    }

    private void RequestInterstitialVideo()
    {
        string interstitialVideoId = "YOUR_INTERSTITIAL_VIDEO_AD_UNIT_ID";

        this.interstitialVideo = new InterstitialAd(interstitialVideoId);

        //add event listeners interstitial video
        interstitialVideo.OnAdClosed += InterstitialVideoAdClosed;
        interstitialVideo.OnAdOpening += InterstitialAdVideoOpened;
        interstitialVideo.OnAdFailedToLoad += InterstitialVideoAdFaiedToLoad;
        interstitialVideo.OnAdLoaded += InterstitialVideoAdLoaded;
        interstitialVideo.OnAdLeavingApplication += InterstitialVideoAdLeaveApplication;

        AdRequest request = new AdRequest.Builder().Build();

        this.interstitialVideo.LoadAd(request);
    }
    private void RequestInterstitialTextVideo_One_436()
    {
        string interstitialTextVideoId_One = "YOUR_INTERSTITIAL_TEXT_VIDEO_ONE_AD_UNIT_ID";

        this.interstitialVideoText_One = new InterstitialAd(interstitialTextVideoId_One);

        //add event listeners interstitial for placement One_436
        interstitialVideoText_One.OnAdClosed += InterstitialVideoText_1_436_AdClosed;
        interstitialVideoText_One.OnAdOpening += InterstitialAdVideoText_1_436_Opened;
        interstitialVideoText_One.OnAdFailedToLoad += InterstitialVideoText_1_436_AdFaiedToLoad;
        interstitialVideoText_One.OnAdLoaded += InterstitialVideoText_1_436_AdLoaded;
        interstitialVideoText_One.OnAdLeavingApplication += InterstitialVideoText_1_436_AdLeaveApplication;

        AdRequest request = new AdRequest.Builder().Build();

        this.interstitialVideoText_One.LoadAd(request);
    }

    private void RequestInterstitialTextVideo_Two_382()
    {
        string interstitialTextVideoId_Two = "YOUR_INTERSTITIAL_TEXT_VIDEO_TWO_AD_UNIT_ID";

        this.interstitialVideoText_Two = new InterstitialAd(interstitialTextVideoId_Two);

        //add event listeners interstitial for placement Two_382
        interstitialVideoText_Two.OnAdClosed += InterstitialVideoText_2_382_AdClosed;
        interstitialVideoText_Two.OnAdOpening += InterstitialAdVideoText_2_382_Opened;
        interstitialVideoText_Two.OnAdFailedToLoad += InterstitialVideoText_2_382_AdFaiedToLoad;
        interstitialVideoText_Two.OnAdLoaded += InterstitialVideoText_2_382_AdLoaded;
        interstitialVideoText_Two.OnAdLeavingApplication += InterstitialVideoText_2_382_AdLeaveApplication;

        AdRequest request = new AdRequest.Builder().Build();

        this.interstitialVideoText_Two.LoadAd(request);
    }
    /// <summary>
    /// The ad unit id is passed with each LoadAd call, whereas interstitials take it in the
    /// constructor. This method depends on rewardBasedVideo being set first.
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        string rewardBasedVideoId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();

        this.rewardBasedVideo.LoadAd(request, rewardBasedVideoId);

        Debug.Log("requesting to show reward ads");
    }



    /// <summary>
    /// Subscribed to OnAdRewarded. The amount in args is not used:
    /// GameManager.instance.OnWatchAdComplete grants the game's reward, and then the placement 5
    /// rewarded event is logged.
    /// </summary>
    public void RewardBasedVideoRewarded(object sender, Reward args)
    {
        //Reward Player Code here

        GameManager.instance.OnWatchAdComplete();

        AnalyticsManager.LogEvent("Placement_5_Rewarded");
    }

    #endregion
}
