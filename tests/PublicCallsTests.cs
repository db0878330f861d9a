/*
 * Calls GameDataManager and a few other components directly in this process, against a temporary
 * folder that PERSISTENT_DATA_PATH points to. The holder stays inactive, so only the calls under
 * test touch the data. The asserts right after StartCoroutine depend on GetBinaryFromCloud having
 * done its work before StartCoroutine returns. Engine.Frame advances one frame so that Start or
 * Destroy takes effect.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// The public calls, in this process (the engine's state is shared, so not in parallel).
[Collection("in-process")]
public class PublicCallsTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder, which Dispose
    /// deletes together with its contents.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("ski-data-").FullName;
    readonly GameDataManager manager;

    public PublicCallsTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        var holder = new GameObject("GameDataManager");
        holder.SetActive(false); // no Start: only the calls under test run
        manager = holder.AddComponent<GameDataManager>();
    }

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Produces the same BinaryFormatter bytes the save file holds, used as the cloud's answer.
    /// </summary>
    static byte[] Serialized(GameData data)
    {
        using var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, data);
        return stream.ToArray();
    }

    [Fact]
    public void SavedGameDataLoadsBack()
    {
        manager.gameData = new GameData(DateTime.UtcNow, 42, 7) { currentAvatar = Avatars.REGULAR_GIRL };
        manager.SaveLocalMethod();
        // Cleared so the assert can pass only if LoadLocalMethod reads the file back.
        manager.gameData = null;
        manager.LoadLocalMethod();
        Assert.Equal((42, 7, Avatars.REGULAR_GIRL), (manager.gameData.totalCoins, manager.gameData.highestScore, manager.gameData.currentAvatar));
    }

    [Fact]
    public void CloudDataWinsOnlyWhenNewer()
    {
        manager.gameData = new GameData(DateTime.UtcNow, 10);
        // The cloud copy is an hour older, so the local 10 coins stay.
        manager.StartCoroutine(manager.GetBinaryFromCloud(Serialized(new GameData(DateTime.UtcNow.AddHours(-1), 1))));
        Assert.Equal(10, manager.gameData.totalCoins);

        // An hour newer, so 500 replaces the local total, and the reload below shows it was also
        // written to the file.
        manager.StartCoroutine(manager.GetBinaryFromCloud(Serialized(new GameData(DateTime.UtcNow.AddHours(1), 500))));
        Assert.Equal(500, manager.gameData.totalCoins);
        manager.LoadLocalMethod();
        Assert.Equal(500, manager.gameData.totalCoins);
    }

    [Fact]
    public void EmptyCloudDataSavesTheLocalData()
    {
        manager.gameData = new GameData(DateTime.UtcNow, 33);
        // An empty answer leaves the local data to be saved; clearing it and reloading proves the
        // write.
        manager.StartCoroutine(manager.GetBinaryFromCloud(new byte[0]));
        manager.gameData = null;
        manager.LoadLocalMethod();
        Assert.Equal(33, manager.gameData.totalCoins);
    }

    [Fact]
    public void FileIsReadyOnlyWhenItHoldsDataAndIsFree()
    {
        string full = Path.Combine(folder, "full"), empty = Path.Combine(folder, "empty");
        File.WriteAllText(full, "data");
        File.WriteAllText(empty, "");
        Assert.True(manager.IsFileReady(full));
        Assert.False(manager.IsFileReady(empty));
        Assert.False(manager.IsFileReady(Path.Combine(folder, "missing")));
        // FileShare.None holds the file exclusively, so even a file with data must read as not
        // ready.
        using (File.Open(full, FileMode.Open, FileAccess.Read, FileShare.None))
            Assert.False(manager.IsFileReady(full));
    }

    [Fact]
    public void InternetCheckIsKept()
    {
        // The proxy points at the online port, and the coroutine is stepped by hand with MoveNext
        // until it ends, with the callback asserting that the result is online.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Game.OnlinePort);
        var network = manager.gameObject.AddComponent<NetworkManager>();
        for (var check = network.CheckInternetConnection(online => Assert.True(online)); check.MoveNext();) { }
        Assert.True(network.HasInternetConnection());
    }

    [Fact]
    public void PlainInterstitialShowsWithoutARequestOfItsOwn()
    {
        var ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        ads.ShowInterstitial();
        // Destroyed, with one frame run, so the object is gone before the next test; the test
        // passes as long as nothing throws.
        UnityEngine.Object.Destroy(ads.gameObject);
        Engine.Frame();
    }

    [Fact]
    public void MultiKeyDictionaryMakesInnerDictionariesOnDemand()
    {
        var dictionary = new MultiKeyDictionary<string, int, string>();
        Assert.False(dictionary.ContainsKey("a", 1));
        // Indexing a missing outer key creates its inner dictionary, so the write needs no setup.
        dictionary["a"][1] = "one";
        Assert.True(dictionary.ContainsKey("a", 1));
        Assert.False(dictionary.ContainsKey("a", 2));
        Assert.Equal("one", dictionary["a"][1]);
    }

    [Fact]
    public void SocialMessageContainterReadsTheMessagesFromResources()
    {
        var container = new GameObject("SocialMessageContainter").AddComponent<SocialMessageContainter>();
        Engine.Frame();
        Assert.Equal(3, container.collection.socialMessages.Count);
        Assert.All(container.collection.socialMessages, unit => Assert.False(string.IsNullOrEmpty(unit.message)));
        UnityEngine.Object.Destroy(container.gameObject);
        Engine.Frame();
    }
}
