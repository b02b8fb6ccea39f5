/*
 * Initialises the store with RTBAssets and checks the resulting catalogue: each coin pack's market
 * price, coin amount and currency, and the contents and coin price of the boosters pack. It also
 * checks that NO_ADS is sold through the market.
 */
using System.Linq;
using Soomla.Store;
using Xunit;

// RTBAssets as the store sees it once SoomlaStore is initialised with it.
public class StoreCatalogTests
{
    [Fact]
    public void CoinPacksAreSoldThroughTheMarketAtTheirPrices()
    {
        SoomlaStore.Initialize(new RTBAssets());
        int[] coins = { 200, 1000, 2000, 5000, 20000, 50000 };

        string[] prices = coins.Select(c => new PurchasePanelManager().getPriceForItem("com.sybedor.sylalin.currency_pack_" + c)).ToArray();
        var packs = coins.Select(c => (VirtualCurrencyPack)StoreInfo.GetItemByItemId("com.sybedor.sylalin.currency_pack_" + c)).ToArray();

        // Prices come through getPriceForItem with no store price set, so these are the
        // catalogue's own prices.
        Assert.Equal(new[] { "1.99", "2.99", "4.99", "6.99", "20.99", "30.99" }, prices);
        Assert.Equal(coins, packs.Select(p => p.CurrencyAmount));
        Assert.All(packs, p => Assert.Equal("jhulo_coins", p.CurrencyItemId));
    }

    [Fact]
    public void PowerUpPacksAreBoughtWithCoinsAndGiveTheirAmount()
    {
        SoomlaStore.Initialize(new RTBAssets());
        var pack = (SingleUsePackVG)StoreInfo.GetItemByItemId("5_boosters_pack");
        var price = (PurchaseWithVirtualItem)pack.PurchaseType;

        Assert.Equal("boosters", pack.GoodItemId);
        Assert.Equal(5, pack.GoodAmount);
        Assert.Equal("jhulo_coins", price.TargetItemId);
        // The five-boosters pack costs 150 coins.
        Assert.Equal(150, new PurchasePanelManager().GetAmountForItem("5_boosters_pack"));
        Assert.IsType<PurchaseWithMarket>(((PurchasableVirtualItem)StoreInfo.GetItemByItemId(RTBAssets.NO_ADS.ItemId)).PurchaseType);
    }
}
