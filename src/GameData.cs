/*
 * Serializable record of player progress that GameDataManager writes with BinaryFormatter; the
 * constructor leaves currentAvatar and currentGPGSStatus at their enum default values.
 */
using System;

[Serializable]
public class GameData
{
    public bool hasRatedApp;
    public bool isFirstTime;
    public int totalCoins;
    public int highestScore;
    public DateTime currentDateTime;
    public Avatars currentAvatar;
    public GPGS_FaliedStatus currentGPGSStatus;

    public GameData(DateTime dateTime, int coins = 0, int score = 0, bool firstTimer = true, bool appRate = false)
    {
        currentDateTime = dateTime;
        totalCoins = coins;
        highestScore = score;
        isFirstTime = firstTimer;
        hasRatedApp = appRate;
    }
}
