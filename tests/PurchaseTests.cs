using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Job 16's paid answers: the store stand-in only answers unpaid, so the test hands ProcessPurchase the
// store's answer itself, in the example's scene in this process.
[Collection("in-process")]
public class PurchaseTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("ski-data-").FullName;
    readonly Host host = new Host();

    public PurchaseTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Game.ClosedPort);
        GameManager.currentGameState = GameStates.FIRST_TIME_PLAYING; // as in a new process
        host.Start();
        host.Run("frames 2");
    }

    public void Dispose()
    {
        host.Run("quit");
        Directory.Delete(folder, true);
    }

    static PurchaseEventArgs Paid(string id) => new PurchaseEventArgs(new Product(new ProductDefinition(id, ProductType.Consumable), null));

    [Fact]
    public void PaidPacksAddTheirCoinsSaveThemAndShowTheTotal()
    {
        int total = 0;
        foreach (var (id, coins) in new[] { ("basic_pack", 1000), ("starter_pack", 5300), ("mega_pack", 23000), ("ultra_pack", 62500), ("unknown_pack", 0) })
        {
            Assert.Equal(PurchaseProcessingResult.Complete, PurchaseManager.instance.ProcessPurchase(Paid(id)));
            total += coins;
            Assert.Equal(total, GameDataManager.instance.gameData.totalCoins);
            Assert.Equal(total.ToString(), GameManager.instance.totalCoins.text);
        }
        GameDataManager.instance.LoadLocalMethod();
        Assert.Equal(91800, GameDataManager.instance.gameData.totalCoins);
    }
}
