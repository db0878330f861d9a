using System.Collections;
using GooglePlayGames;
using UnityEngine;

public class GPGSManager : MonoBehaviour
{
    public static GPGSManager instance;
    public bool isAuthenticated;

    public struct LeaderboardData
    {
        public int score;
        public string leaderboardId;

        public LeaderboardData(int score, string leaderboardId)
        {
            this.score = score;
            this.leaderboardId = leaderboardId;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // signs in by itself unless the player signed out last time
        if (GameDataManager.instance.gameData.currentGPGSStatus != GPGS_FaliedStatus.SUCCESSFUL_EARLIER)
        {
            StartCoroutine(InitializeGPGS());
        }
    }

    public IEnumerator InitializeGPGS()
    {
        bool answered = false;
        PlayGamesPlatform.Instance.Authenticate((success) =>
        {
            isAuthenticated = success;
            answered = true;
            Debug.Log("GPGS sign-in: " + (success ? "successful" : "failed"));
        });
        while (!answered)
        {
            yield return null;
        }
        ProvideUserInfo();
    }

    public bool IsAuthenticated()
    {
        return isAuthenticated;
    }

    public void ProvideUserInfo()
    {
        if (IsAuthenticated())
        {
            MenuManager.instance.ShowUserInfo(PlayGamesPlatform.Instance.GetUserId(), PlayGamesPlatform.Instance.GetUserEmail(), "Disconnect");
        }
        else
        {
            MenuManager.instance.ShowUserInfo("XXXXXX", "XXXXXX", "Connect");
        }
    }

    public void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
        isAuthenticated = false;
    }

    public void ShowLearboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void SubmitLongestRun(LeaderboardData data)
    {
        if (IsAuthenticated())
        {
            PlayGamesPlatform.Instance.ReportScore(data.score, data.leaderboardId, (success) =>
            {
                Debug.Log("Longest run submitted: " + success);
            });
        }
    }
}
