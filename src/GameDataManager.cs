/*
 * Keeps one scene-wide GameData object and stores it with BinaryFormatter in a file under the
 * app's persistent data folder. Start claims the static instance, initializes the score and menu
 * managers, and then loads or creates the save file, so the avatar and rating-prompt checks that
 * follow read loaded data. Every save restamps currentDateTime with the current UTC time.
 * GetBinaryFromCloud compares that stamp to decide whether the cloud bytes or the local data win.
 * The coroutine and plain-method versions of save and load do the same work.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System;
using UnityEngine.UI;
public class GameDataManager : MonoBehaviour
{
    public static GameDataManager instance;
    public GameData gameData;
    public Text testDisplay;
    public GameObject tutorial;
    public GameObject appRate;
    public GameObject moreApps;


    void Start()
    {
        if (instance == null)
        {
            instance = this;
           // Both managers are initialized before the file is read. FileSetup runs synchronously
           // up to its first yield, so gameData is loaded or created before the avatar check below
           // runs.
           FindObjectOfType<ScoreManager>().Initialize();
           FindObjectOfType<MenuManager>().Initialize(); //boy or girl
            StartCoroutine(FileSetup());
            // Applies the saved avatar to the menu and leaves the loop after the matching toggle
            // call.
            while (MenuManager.instance != null)
            {
                if (gameData.currentAvatar == Avatars.REGULAR_BOY)
                {
                    MenuManager.instance.BoyToggle();
                    break;
                }
                else if (gameData.currentAvatar == Avatars.REGULAR_GIRL)
                {
                    MenuManager.instance.GirlToggle();
                    break;
                }
            }
            // The rate prompt is shown until hasRatedApp has been saved as true, which
            // GameManager.ChangeRateStatus does.
            if(gameData.hasRatedApp == true)
            {
                appRate.SetActive(false);

            }
            else
            {
                appRate.SetActive(true);
            }
            
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void Update()
    {

    }

    IEnumerator CheckForCloudData()
    {
        yield return 0;



    }
    public IEnumerator FileSetup()
    {
        // A missing file is created with defaults: zero coins, zero score, first-time true and not
        // rated. An existing file is loaded and its coin total is pushed to the menu, which needs
        // GameManager.instance to be set already in its Awake.
        if (!File.Exists(DataPath()))// check if file doesnt exist make it and set values to default
        {
            FileStream fileStream = File.Create(DataPath());
            BinaryFormatter bf = new BinaryFormatter();
            gameData = new GameData(System.DateTime.UtcNow, 0,0,true);
            bf.Serialize(fileStream, gameData);
            fileStream.Close();
        }
        else if (File.Exists(DataPath()))
        {
            LoadLocalMethod();
            GameManager.instance.UpdateTotalCoinsInMenu(gameData.totalCoins);
        }
        yield return 0;


    }
    static string DataPath()
    {
        return Application.persistentDataPath + "/ski-racer-data";

    }
    public IEnumerator SaveGameDataLocal()//update file saving locally
    {
        // FileMode.Create truncates any existing file, so each save fully replaces the previous
        // data.
        FileStream fileStream = File.Open(DataPath(), FileMode.Create);
        BinaryFormatter bf = new BinaryFormatter();
        // Restamping before writing makes this local copy count as the newest when it is compared
        // with cloud data.
        gameData.currentDateTime = System.DateTime.UtcNow;
        bf.Serialize(fileStream, gameData);
        fileStream.Close();
        yield return 0;
    }
    public void SaveLocalMethod()
    {
        FileStream fileStream = File.Open(DataPath(), FileMode.Create);
        BinaryFormatter bf = new BinaryFormatter();
        gameData.currentDateTime = System.DateTime.UtcNow;
        bf.Serialize(fileStream, gameData);
        fileStream.Close();
    }
    /// <summary>
    /// Returns true only if the file opens with no sharing and holds at least one byte. Any failure
    /// to open it, including a missing file, returns false.
    /// </summary>
    public bool IsFileReady(string filename)
    {
        // If the file can be opened for exclusive access it means that the file
        // is no longer locked by another process.
        try
        {
            using (FileStream inputStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                return inputStream.Length > 0;
        }
        catch (Exception e)
        {
            return false;
        }

    }
    public IEnumerator LoadGameDataLocal()
    {

        FileStream fileStream = File.Open(DataPath(), FileMode.Open);
        BinaryFormatter bf = new BinaryFormatter();
        gameData = (GameData)bf.Deserialize(fileStream);
        fileStream.Close();

        yield return 0;
    }
    public void LoadLocalMethod()
    {

        FileStream fileStream = File.Open(DataPath(), FileMode.Open);
        BinaryFormatter bf = new BinaryFormatter();
        gameData = (GameData)bf.Deserialize(fileStream);
        fileStream.Close();
    }
    public IEnumerator SetBinaryDataForCloud()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (MemoryStream memStream = new MemoryStream())
        {
            gameData.currentDateTime = System.DateTime.UtcNow; //for script cloud in case data needs updated
            bf.Serialize(memStream, gameData);

        }
        yield return 0;
    }
    public IEnumerator GetBinaryFromCloud(byte[] byteArray)
    {
        // Empty cloud bytes leave nothing to merge, so only the local copy is saved.
        if (byteArray.Length == 0)
        {
            StartCoroutine(SaveGameDataLocal());
            yield break;
        }
        using (MemoryStream memStream = new MemoryStream())

        {
            BinaryFormatter binForm = new BinaryFormatter();
            memStream.Write(byteArray, 0, byteArray.Length);
            memStream.Seek(0, SeekOrigin.Begin);
            GameData gameDataFromCloud = (GameData)binForm.Deserialize(memStream);
            // Example: a cloud stamp of 10:00 against a local 11:00 keeps local, and a cloud 12:00
            // replaces gameData. Equal stamps keep local. The local save afterwards restamps with
            // the current time in every case.
            if (gameDataFromCloud.currentDateTime < gameData.currentDateTime)
            {
               StartCoroutine(SetBinaryDataForCloud());
            }
            else if (gameDataFromCloud.currentDateTime > gameData.currentDateTime)
            {
                gameData = gameDataFromCloud;
            }
            StartCoroutine(SaveGameDataLocal());
            TestDisplayData();
        }
        yield return 0;
    }
    public void TestIncrement()
    {
        // Adds 10 coins and 50 to the best score in memory only; nothing is saved here.
        gameData.totalCoins = gameData.totalCoins + 10;
        gameData.highestScore = gameData.highestScore + 50;
    }
    public void TestCloudSave()
    {

    }
    public void TestCloudLoad()
    {
    }
    public void TestDisplayData()
    {
        
    }
}
