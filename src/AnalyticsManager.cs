using UnityEngine;
using Firebase.Analytics;
using Firebase;
using Firebase.Extensions;
using UnityEngine.SceneManagement;
using System.Collections;

public class AnalyticsManager : MonoBehaviour
{
    //vars
    public static AnalyticsManager instance = null;
    public static bool isInitialized = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            StartCoroutine(InitializeAnalytics());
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

    private IEnumerator InitializeAnalytics()
    {
        Debug.Log(
            "Firebase is initializing for first time.");
        Initialization();

        yield return null;
    }



    #region fucntions to log event
    public static void LogEvent(string eventName)
    {
        if (isInitialized)
        {
            Debug.Log("Firebase is initialized. Submitting events.");

            // Log an event with no parameters.
            // Note: Unlike Google Analytics, Firebase Analytics does not require you to
            // create an event first in the App+Web Analytics Events UI.
            FirebaseAnalytics.LogEvent(eventName);
        }
        else
        {
            Debug.Log("Firebase is not initialized. Trying to initialize again.");
            Initialization();
        }
    }
    public static void LogEvent(string eventName, string parameterName, double value)
    {
        if (isInitialized)
        {
            Debug.Log("Firebase is initialized. Submitting events.");

            // Note: Unlike Google Analytics, Firebase Analytics does not require you to
            // create an event first in the App+Web Analytics Events UI.
            FirebaseAnalytics.LogEvent(
                eventName,
                parameterName,
                value);
        }
        else
        {
            Debug.Log("Firebase is not initialized. Trying to initialize again.");
            Initialization();
        }
    }
    public static void LogEvent(string eventName, string parameterName, int value)
    {
        if (isInitialized)
        {
            Debug.Log("Firebase is initialized. Submitting events.");

            // Note: Unlike Google Analytics, Firebase Analytics does not require you to
            // create an event first in the App+Web Analytics Events UI.
            FirebaseAnalytics.LogEvent(
                eventName,
                parameterName,
                value);
        }
        else
        {
            Debug.Log("Firebase is not initialized. Trying to initialize again.");
            Initialization();
        }
    }

    private static void Initialization()
    {
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task =>
                {
                    var dependencyStatus = task.Result;
                    if (dependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        InitializeFirebase();
                    }
                    else
                    {
                        Debug.LogError(
                          "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
    }
    

    private static void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        // Set the user's sign up method.
        Debug.Log("Set user properties.");


        FirebaseAnalytics.SetUserProperty(
          FirebaseAnalytics.UserPropertySignUpMethod,
          "Google");

        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);

        isInitialized = true;

        // Log an event to track when Firebase is initialized

        Debug.Log("Firebase is initialized. Safe to submit events.");

        LogEvent("Splash_Screen");
    }
    #endregion 
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "GameScene" || scene.buildIndex == 1)
        {
            LogEvent("Main_Menu_Screen");
        }
    }
}
