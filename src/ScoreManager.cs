/*
 * Tracks the run's distance score and coin count and shows them in two Text fields. After
 * Initialize sets the singleton and finds the player, Update adds points on a fixed interval.
 * Coins picked up in the run are kept as a pending amount until UpdateCoinCount banks them.
 * OnDisable records the time and any new best score, and saves both.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public Text scoreDisplay;
    public Text coinScoreDisplay;
    public int totalScore;
    public int coinScoreThisRun;
    private float lastUpdate;
    public float scoreUpdateRate = 0.5f;
    public static ScoreManager instance;
    PlayerController player;
    private int realCoinsInThisRun;

    void Awake()
    {
       
    }


    public void Initialize()
    {
            if (instance == null)
            {
                instance = this;
                player = FindObjectOfType<PlayerController>();
            }
            else
            {
                // A second instance removes its own object, but it still refreshes the two
                // displays below.
                Destroy(gameObject);
            }

        UpdateScoreBoard();
        UpdateCoinScoreBoard();
    }
    
    void OnEnable()
    {
        UpdateScoreBoard();
        UpdateCoinScoreBoard();
    }

    void Update()
    {
        try
        {
            // Until Initialize has found the player, this line throws, and the catch below logs a
            // message each frame instead of scoring.
            if (player.currentPlayerState !=PlayerStates.PLAYER_INIT)
            {
                // Adds one point per scoreUpdateRate seconds. At the default 0.5 that is 2 points
                // a second, and lastUpdate starts at zero, so the first point can come on the
                // first scoring frame.
                if(Time.time-lastUpdate>=scoreUpdateRate)
                {
                    IncrementScore(1);
                    lastUpdate = Time.time;
                }
            }
        }
        catch
        {
            Debug.Log("score manager not ready yet");
        }
    }

    public void UpdateCoinCount()
    {
        GameDataManager.instance.gameData.totalCoins = GameDataManager.instance.gameData.totalCoins+realCoinsInThisRun;
        // Zeroing the pending coins means a second call before more pickups adds nothing.
        realCoinsInThisRun = 0;
        GameDataManager.instance.SaveLocalMethod();
        
    }

    void OnDisable()
    {
        GameDataManager.instance.gameData.currentDateTime = System.DateTime.UtcNow;
        // A new best score updates the stored record, logs analytics and submits to the
        // leaderboard. The save below runs in every case.
        if(GameDataManager.instance.gameData.highestScore<totalScore) 
        {
            GameDataManager.instance.gameData.highestScore = totalScore;
            AnalyticsManager.LogEvent("Longest_Run_Time","Longest_Run_Time",totalScore);//added later for analytics
            //this is called if the player is crossed the highest score
            //case: Leaderboard
            GPGSManager.instance.SubmitLongestRun(new GPGSManager.LeaderboardData(totalScore,"LEADERBOARD_ID_PLACEHOLDER"));
        }
        
        GameDataManager.instance.SaveLocalMethod();
    }

    public void IncrementScore(int increment)
    {
        totalScore += increment;
        UpdateScoreBoard();
    }

    public void UpdateScoreBoard()
    {
        scoreDisplay.text = "" + totalScore;
    }

    public void UpdateCoinScoreBoard()
    {
        coinScoreDisplay.text = "" + coinScoreThisRun;
    }

    public void IncrementCoinScore(int increment)
    {
        coinScoreThisRun += increment;
        // coinScoreThisRun only feeds the display. realCoinsInThisRun is the amount that
        // UpdateCoinCount adds to the saved total.
        realCoinsInThisRun += increment;
        coinScoreDisplay.text = "" + coinScoreThisRun;
        UpdateCoinScoreBoard();
        
    }

}
