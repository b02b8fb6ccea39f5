using Soomla.Store;
using Xunit;

// RTBAssets as the store sees it once SoomlaStore is initialised with it.
public class StoreCatalogTests
{
    [Theory]
    [InlineData(200, "1.99")]
    [InlineData(1000, "2.99")]
    [InlineData(2000, "4.99")]
    [InlineData(5000, "6.99")]
    [InlineData(20000, "20.99")]
    [InlineData(50000, "30.99")]
    public void CoinPacksAreSoldThroughTheMarketAtTheirPrice(int coins, string price)
    {
        SoomlaStore.Initialize(new RTBAssets());
        string id = "com.sybedor.sylalin.currency_pack_" + coins;
        var pack = (VirtualCurrencyPack)StoreInfo.GetItemByItemId(id);

        Assert.Equal(coins, pack.CurrencyAmount);
        Assert.Equal("jhulo_coins", pack.CurrencyItemId);
        Assert.Equal(price, new PurchasePanelManager().getPriceForItem(id));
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
        Assert.Equal(150, new PurchasePanelManager().GetAmountForItem("5_boosters_pack"));
        Assert.IsType<PurchaseWithMarket>(((PurchasableVirtualItem)StoreInfo.GetItemByItemId(RTBAssets.NO_ADS.ItemId)).PurchaseType);
    }
}
