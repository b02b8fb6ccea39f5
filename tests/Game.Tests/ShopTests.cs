/*
 * Drives the shop panels opened from the main canvas, the store inventory and events, and the
 * interstitial on the way into play, and checks balances, panel text and log lines. OpenShop opens
 * the shop and sets an exact coin balance, and MarketBilling.PayNextPurchase decides whether the
 * next market purchase is paid. Coin-priced goods take coins directly. A shortfall opens an offer
 * of the smallest coin pack that covers it, and market goods go to billing and are credited only
 * when paid. A restore sets GameManager.restoreInitiated, and a market purchase clears it.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop from the SHOPPINGSCENE root, the store's events and economy, and ads; and the rules
// they rest on.
public class ShopTests
{
    /// <summary>
    /// Opens the shop and runs 0.1 s so the first-launch grant of 80 coins happens first. Only then
    /// does it empty the coin balance and give the requested amount; resetting before the run would
    /// let the grant add on top.
    /// </summary>
    static PurchasePanelManager OpenShop(int coins)
    {
        Host.Boot();
        SceneRoots.MainCanvas.GetComponent<LoadOnClick>().showShoppingPanel();
        EngineHost.Run(0.1f);
        StoreInventory.TakeItem("jhulo_coins", StoreInventory.GetItemBalance("jhulo_coins"));
        StoreInventory.GiveItem("jhulo_coins", coins);
        return Host.Find<PurchasePanelManager>("ShopPanel");
    }

    /// <summary>
    /// Reads the first Text under the named panel, which holds that panel's message.
    /// </summary>
    static string Message(string panel) => Host.Find<Component>(panel).GetComponentInChildren<Text>().text;

    [Fact]
    public void BuyingAPackWithCoinsAfterConfirming()
    {
        // 250 coins less the 100 a three-snail pack costs leaves 150.
        PurchasePanelManager shop = OpenShop(250);

        shop.buySnailsPackConfirm(3);
        Assert.Equal("Would you like to purchase a pack of 3 snails ?", Message("PurchaseConfirmPanel"));
        Host.Find<PurchasePanelManager>("PurchaseConfirmPanel").buyInApps();
        EngineHost.Run(0.05f);

        Assert.Equal("Your purchase of a pack of 3 snails was successful!", Message("PurchaseSuccessfulPanel"));
        Assert.Equal(3, StoreInventory.GetItemBalance("snails"));
        Assert.Equal(150, StoreInventory.GetItemBalance("jhulo_coins"));
        // The confirm panel is gone once the purchase goes through, and the success panel opens on
        // the shop canvas.
        Assert.Null(Host.Find<PurchasePanelManager>("PurchaseConfirmPanel"));
        Assert.Equal("ShopCanvas", Host.Find<Component>("PurchaseSuccessfulPanel").transform.parent.name);
        Host.NoErrors();
    }

    [Fact]
    public void ShortOfCoinsOffersTheCoveringPackWhichBillingLeavesUnpaid()
    {
        // With 0 coins, ten boosters fall short by more than 200, so the 1000 pack is offered at
        // 2.99. Billing is not paid, so no coins or boosters arrive and the offer closes.
        PurchasePanelManager shop = OpenShop(0);

        shop.buyBoostersPackConfirm(10);
        Host.Find<PurchasePanelManager>("PurchaseConfirmPanel").buyInApps();
        PurchaseRemainingCoinsPanel offer = Host.Find<PurchaseRemainingCoinsPanel>("PurchaseRemaningCoinsPanel");
        Assert.Equal("Insufficient coins! Purchase remaining 1000  coins?", offer.coinsRequiredDisplay.text);
        Assert.Equal("2.99", offer.coinsPriceDisplay.text);
        offer.buyCoins();
        EngineHost.Run(0.05f);

        Assert.Equal(0, StoreInventory.GetItemBalance("jhulo_coins"));
        Assert.Equal(0, StoreInventory.GetItemBalance("boosters"));
        Assert.True(Host.Logged("Billing: com.sybedor.sylalin.currency_pack_1000 not paid"));
        Assert.Null(Host.Find<PurchaseRemainingCoinsPanel>("PurchaseRemaningCoinsPanel"));
    }

    /// <summary>
    /// 1000 matches a coin pack and goes to billing, which is paid here. 300 matches none and does
    /// nothing, not even a billing log line.
    /// </summary>
    [Theory]
    [InlineData(1000, 1000)]
    [InlineData(300, 0)]
    public void CoinPacksGoToBillingAndOtherAmountsDoNothing(int coins, int paid)
    {
        PurchasePanelManager shop = OpenShop(0);
        MarketBilling.PayNextPurchase();

        shop.buyCoinsPack(coins);

        Assert.Equal(paid, StoreInventory.GetItemBalance("jhulo_coins"));
        Assert.Equal(paid > 0, Host.Logged("Billing:"));
    }

    [Fact]
    public void LivesPacksAreBoughtWithCoins()
    {
        PurchasePanelManager shop = OpenShop(100);

        // Five lives cost 90 coins: 100 leaves 10.
        shop.buyLivesPack(5);

        Assert.Equal(5, StoreInventory.GetItemBalance("lives"));
        Assert.Equal(10, StoreInventory.GetItemBalance("jhulo_coins"));
    }

    [Fact]
    public void RemoveAdsGoesToBillingThenSaysTheAdsAreGone()
    {
        PurchasePanelManager shop = OpenShop(0);
        // Not paid, so no NO_ADS item. Of the next two calls, the first is paid and the second
        // finds the item held and shows the error.
        shop.removeAds();
        Assert.Equal(0, StoreInventory.GetItemBalance(RTBAssets.NO_ADS.ItemId));

        MarketBilling.PayNextPurchase();
        shop.removeAds();
        shop.removeAds();

        Assert.Equal(1, StoreInventory.GetItemBalance(RTBAssets.NO_ADS.ItemId));
        Assert.Equal("Ads have already been removed", Message("ErrorPanel"));
    }

    [Fact]
    public void ARestoreThatFindsNothingShowsTheError()
    {
        PurchasePanelManager shop = OpenShop(0);
        GameManager game = GameManager.Instance;

        shop.restore();
        // The flag is set as soon as restore is called and stays set until the store answers
        // during the run.
        Assert.True(game.restoreInitiated);
        EngineHost.Run(0.05f);

        Assert.False(game.restoreInitiated);
        Assert.Equal("Oops! Something went wrong with the Appstore operation. Please try again.", Message("ErrorPanel"));
        Assert.Null(Host.Find<PurchasePanelManager>("ShopPanel"));
    }

    [Fact]
    public void AMarketPurchaseDuringARestoreClearsIt()
    {
        PurchasePanelManager shop = OpenShop(0);
        GameManager game = GameManager.Instance;
        shop.restore();

        MarketBilling.PayNextPurchase();
        // A fresh panel is enough: the paid market purchase both credits 200 coins and ends the
        // pending restore without an error panel.
        new PurchasePanelManager().buyCoinsPack(200);
        EngineHost.Run(0.05f);

        Assert.False(game.restoreInitiated);
        Assert.Null(Host.Find<ErrorPanelManager>("ErrorPanel"));
        Assert.Equal(200, StoreInventory.GetItemBalance("jhulo_coins"));
    }

    [Fact]
    public void FirstLaunchGivesEightyCoinsOnce()
    {
        // First launch grants 80 coins. Taking 30 leaves 50, and after a restart the 50 stays,
        // with no second grant.
        Host.Boot();
        SceneRoots.MainCanvas.GetComponent<LoadOnClick>().showShoppingPanel();
        EngineHost.Run(0.1f);
        Assert.Equal(80, StoreInventory.GetItemBalance("jhulo_coins"));
        StoreInventory.TakeItem("jhulo_coins", 30);
        EngineHost.Run(0.1f);

        Host.Restart();
        SceneRoots.MainCanvas.GetComponent<LoadOnClick>().showShoppingPanel();
        EngineHost.Run(0.1f);

        Assert.Equal(50, StoreInventory.GetItemBalance("jhulo_coins"));
        Host.NoErrors();
    }

    [Fact]
    public void StoreErrorsShowTheErrorPanel()
    {
        GameManager game = Host.Boot();
        game.storeInitialized = false;
        // Raises the store's initialised event by hand, which sets the flag back to true.
        StoreEvents.OnSoomlaStoreInitialized();
        Assert.True(game.storeInitialized);

        // The error panel opens on the main canvas, not the shop canvas.
        StoreEvents.OnUnexpectedStoreError(3);

        Assert.Equal("Oops! Something went wrong with the AppStore operation. Please try again.", Message("ErrorPanel"));
        Assert.Equal(SceneRoots.MainCanvas.transform, Host.Find<ErrorPanelManager>("ErrorPanel").transform.parent);
    }

    /// <summary>
    /// The ad shows only when the counter is at 10, NO_ADS is not held and launch is false. Showing
    /// resets the counter to 1, and otherwise it goes up by one. PLAYSCENE loads either way.
    /// </summary>
    [Theory]
    [InlineData(10, false, false, true)]
    [InlineData(9, false, false, false)]
    [InlineData(10, true, false, false)]
    [InlineData(10, false, true, false)]
    public void AnInterstitialOnTheWayIntoPlayAfterTenLevelStarts(int attempts, bool noAds, bool launch, bool shown)
    {
        GameManager game = Host.Boot();
        if (noAds) StoreInventory.GiveItem(RTBAssets.NO_ADS.ItemId, 1);
        game.launch = launch;
        game.attemptsBeforeAd = attempts;

        new Utility().loadPlayScene();
        EngineHost.Run(0.1f);

        Assert.Equal(shown, Host.Logged("Ads: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Assert.Equal(shown ? 1 : attempts + 1, game.attemptsBeforeAd);
        Assert.Equal("PLAYSCENE", EngineHost.ScenesLoaded.Last());
    }

    // The catalogue with one more good at a given coin price.
    sealed class PricedAssets : IStoreAssets
    {
        readonly RTBAssets assets = new RTBAssets();
        readonly int price;

        public PricedAssets(int price) { this.price = price; }
        public VirtualCurrency[] GetCurrencies() => assets.GetCurrencies();
        public VirtualCurrencyPack[] GetCurrencyPacks() => assets.GetCurrencyPacks();
        public VirtualGood[] GetGoods() =>
            assets.GetGoods().Append(new SingleUseVG("Priced", "priced", new PurchaseWithVirtualItem("jhulo_coins", price))).ToArray();
    }

    [Theory]
    [InlineData(1, 200)]
    [InlineData(200, 200)]
    [InlineData(201, 1000)]
    [InlineData(1000, 1000)]
    [InlineData(1001, 2000)]
    [InlineData(2000, 2000)]
    [InlineData(2001, 5000)]
    [InlineData(5000, 5000)]
    [InlineData(5001, 20000)]
    [InlineData(20000, 20000)]
    [InlineData(20001, 50000)]
    [InlineData(50000, 50000)]
    [InlineData(50001, 0)]
    public void TheSmallestCoinPackCoveringTheShortfallIsOffered(int shortfall, int pack)
    {
        // The balance is 10 and the good costs shortfall + 10, so the gap is exactly the
        // shortfall. The smallest pack of at least that many coins is offered, so 201 gives 1000,
        // and past 50000 no pack covers it, so 0 is shown.
        PurchasePanelManager shop = OpenShop(10);
        SoomlaStore.Initialize(new PricedAssets(shortfall + 10));

        shop.buyRemainingCoins("priced");

        Assert.Equal("Insufficient coins! Purchase remaining " + pack + "  coins?",
            Host.Find<PurchaseRemainingCoinsPanel>("PurchaseRemaningCoinsPanel").coinsRequiredDisplay.text);
    }

    /// <summary>
    /// Cases: with no store price, the catalogue's 1.99 is shown. A symbol-first price gets the
    /// code in front, and a price ending in the code is kept. With an empty code, 1.99 gains "$"
    /// but 1.49 is left as it is. An empty store price with USD gives "USD 1.99".
    /// </summary>
    [Theory]
    [InlineData(null, null, "1.99")]
    [InlineData("€1,99", "EUR", "EUR €1,99")]
    [InlineData("1,99 EUR", "EUR", "1,99 EUR")]
    [InlineData("1.99", "", "$1.99")]
    [InlineData("1.49", "", "1.49")]
    [InlineData("", "USD", "USD 1.99")]
    public void PricesShowTheStoresCurrency(string storePrice, string currency, string shown)
    {
        SoomlaStore.Initialize(new RTBAssets());
        string id = "com.sybedor.sylalin.currency_pack_200";
        MarketItem item = ((PurchaseWithMarket)((PurchasableVirtualItem)StoreInfo.GetItemByItemId(id)).PurchaseType).MarketItem;
        item.MarketPriceAndCurrency = storePrice;
        item.MarketCurrencyCode = currency;

        Assert.Equal(shown, new PurchasePanelManager().getPriceForItem(id));
    }

    /// <summary>
    /// Coin-priced goods give their coin cost, and market goods give their price in micros: 4.99
    /// becomes 4990000. The currency itself and unknown ids give -1.
    /// </summary>
    [Theory]
    [InlineData("3_skips_pack", 250)]
    [InlineData("com.sybedor.sylalin.currency_pack_2000", 4990000)]
    [InlineData("jhulo_coins", -1)]
    [InlineData("no_such_item", -1)]
    public void AmountsAreCoinsForCoinPricesAndMicrosForMarketPrices(string item, long amount)
    {
        SoomlaStore.Initialize(new RTBAssets());

        Assert.Equal(amount, new PurchasePanelManager().GetAmountForItem(item));
    }
}
