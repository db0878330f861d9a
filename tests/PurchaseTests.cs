using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Paid coin packs: the store stand-in only answers unpaid, so the test hands ProcessPurchase the
// store's answer itself, in the example's scene in this process.
[Collection("in-process")]
public class PurchaseTests : InProcessGame
{
    public PurchaseTests() : base("frames 2") { }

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
