/*
 * A persistent singleton that checks connectivity by fetching a web page and, on Android, shows a
 * short native toast when the check fails. Start keeps the first instance across scene loads and
 * destroys any duplicates; on Android it also caches the activity and context that the toast calls
 * use. Callers start CheckInternetConnection as their own coroutine and pass a callback that
 * receives the result. TutPrefs uses a PlayerPrefs key to decide whether to pause the game and
 * show the tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager instance;

    /// <summary>
    /// Holds the result of the latest finished check and stays false until one completes.
    /// </summary>
    private bool hasInternet;
    private string toastString = "No Internet Connection";
    private string input;
    AndroidJavaObject currentActivity;
    AndroidJavaClass UnityPlayer;

    AndroidJavaObject context;

    void Start()
    {
        // instance is set in Start rather than Awake, so code that runs before this Start sees it
        // as null.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            InitToast();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public bool HasInternetConnection()
    {
        return hasInternet;
    }

    public IEnumerator CheckInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // A request with no error counts as online. The callback runs before the toast, and the
        // request is disposed only after both.
        hasInternet = www.error == null;
        if (www.error != null)
        {
            action(false);
            showToastOnUiThread("No Internet Connection");
        }
        else
        {
            action(true);
        }
        www.Dispose();
        yield return 0;
    }

    private void DisableNoInternetWarning()
    {
        GameManager.instance.noInternetPopup.SetActive(false);
    }

    private void InitToast()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        }
    }

    public void showToastOnUiThread(string toastString)
    {
        // The message is kept in a field because the runnable takes no arguments; showToast reads
        // it on the UI thread. On other platforms currentActivity stays null, so nothing is shown.
        this.toastString = toastString;
        currentActivity?.Call("runOnUiThread", new AndroidJavaRunnable(showToast));
    }

    private void showToast()
    {
        Debug.Log(this + ": Running on UI thread");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", this.toastString);
        AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
        toast.Call("show");
    }
    /// <summary>
    /// If the key is missing, it is written as 0 and the tutorial is shown. If the key is present
    /// and equal to 0, the tutorial is shown. Any other value only saves. Showing the tutorial sets
    /// timeScale to 0, which freezes scaled time until other code restores it.
    /// </summary>
    public void TutPrefs()
    {
        if (PlayerPrefs.HasKey("tutorialSeen"))
        {
            if(PlayerPrefs.GetInt("tutorialSeen")==0)
            {
                GameManager.instance.inGameUI.SetActive(false);
                Time.timeScale = 0f;
                GameManager.instance.tapToStart.SetActive(false);
                GameDataManager.instance.tutorial.SetActive(true);

                GameDataManager.instance.gameData.isFirstTime = false;

                PlayerPrefs.Save();
            }
            PlayerPrefs.Save();
        }
        else if (!PlayerPrefs.HasKey("tutorialSeen"))
        {
            GameManager.instance.inGameUI.SetActive(false);
            Time.timeScale = 0f;
            PlayerPrefs.SetInt("tutorialSeen", 0);
            GameManager.instance.tapToStart.SetActive(false);
            GameDataManager.instance.tutorial.SetActive(true);

            GameDataManager.instance.gameData.isFirstTime = false;

            PlayerPrefs.Save();
        }
    }
}
