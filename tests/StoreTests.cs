/*
 * These tests drive the store through GUI commands and direct StoreFuncs calls, then check the
 * results through GetBalance and the logged messages. Restart checks that balances persist.
 * StoreBilling.PayNextPurchase is what lets a real-money purchase succeed.
 */
using Xunit;

public class StoreTests : SceneTest
{
    static StoreFuncs Store { get { return Find<GameServicesManager>().Store; } }

    [Fact]
    public void GivenPackBuysAGoodAndBalancesAreKept()
    {
        // Giving the pack and then buying an item must leave 70 currency and 1 catnip, and both
        // balances must be unchanged after the restart.
        Assert.Contains("You did this good", Log("gui Give Item"));
        Assert.Contains("You did this good", Log("gui Buy Item"));
        Assert.Contains("gui: Current Currency: 70", Screen);
        Assert.Contains("gui: Current CatNip: 1", Screen);
        Restart();
        Assert.Equal(70, Store.GetBalance("tequila_currency"));
        Assert.Equal(1, Store.GetBalance("com.android.catnip"));
        Assert.Equal(GPGToastPlacement.BOTTOM_CENTER, Find<GameServicesManager>().PlayServices.AchivementsPlace);
    }

    [Fact]
    public void UnknownItemAndTooLittleCurrencyChangeNothing()
    {
        int notFound = 0, noMoney = 0, success = 0;
        // An unknown id must run the not-found callback once for BuyItem and once for GiveItem. A
        // buy without currency only logs the no-money message, and every balance stays 0.
        Store.BuyItem("nothing", () => notFound++, () => noMoney++, () => success++);
        Store.GiveItem("nothing", 1, () => notFound++, () => success++);
        Assert.Contains("You dont have mooney ese", Log("gui Buy Item"));
        Assert.Equal(2, notFound);
        Assert.Equal(0, success);
        Assert.Equal(0, Store.GetBalance("com.android.catnip"));
        Assert.Equal(0, Store.GetBalance("tequila_currency"));
    }

    [Fact]
    public void RealMoneyItemIsGivenOnlyWhenBillingPays()
    {
        // Without PayNextPurchase the purchase is refused and nothing is granted.
        Assert.Contains("You dont have mooney ese", Log("gui Buy LifeTime"));
        Assert.Equal(0, Store.GetBalance("com.android.ultimatecat"));
        StoreBilling.PayNextPurchase();
        Assert.Contains("You did this good", Log("gui Buy LifeTime"));
        Assert.Equal(1, Store.GetBalance("com.android.ultimatecat"));
        StoreBilling.PayNextPurchase();
        // A paid tequilago purchase must add 100 to the currency balance.
        Store.BuyItem("com.android.tequilago");
        Assert.Equal(100, Store.GetBalance("tequila_currency"));
    }
}
