/*
 * Builds the store catalogue from parallel arrays: GetGoods returns the five base goods and then
 * their packs (three each of snails, boosters and skips, five of lives, so 19 goods), and
 * GetCurrencyPacks returns six coin packs paid for through the market. Everything except the coin
 * packs and NO_ADS is paid for in COINS.
 */
using Soomla.Store;

/// <summary>
/// The store's catalogue, handed to SoomlaStore.Initialize: the coin currency, the power-ups and
/// lives (bought alone or in packs with coins), the coin packs and the no-ads item (bought through
/// the market).
/// </summary>
public class RTBAssets : IStoreAssets {

	public const string COINS_ITEM_ID = "jhulo_coins";

	public static VirtualCurrency COINS = new VirtualCurrency ("Coins", COINS_ITEM_ID);

	public static VirtualGood SNAILS = new SingleUseVG ("Snail", "snails", new PurchaseWithVirtualItem (COINS_ITEM_ID, 40));
	public static VirtualGood BOOSTERS = new SingleUseVG ("Shield", "boosters", new PurchaseWithVirtualItem (COINS_ITEM_ID, 40));
	public static VirtualGood SKIPS = new SingleUseVG ("Skip", "skips", new PurchaseWithVirtualItem (COINS_ITEM_ID, 100));
	public static VirtualGood LIVES = new SingleUseVG ("Life", "lives", new PurchaseWithVirtualItem (COINS_ITEM_ID, 25));

	public static VirtualGood NO_ADS = new LifetimeVG ("No Ads", "no_ads", new PurchaseWithMarket ("com.sybedor.sylalin.no_ads", 1.99));

	/// <summary>
	/// Snails, boosters and skips all use these sizes. addPacks reads prices[i] for every index of
	/// sizes, so a price array shorter than its sizes throws IndexOutOfRangeException.
	/// </summary>
	private static readonly int[] powerUpPackSizes = { 3, 5, 10 };
	private static readonly int[] snailPackPrices = { 100, 150, 250 };
	private static readonly int[] boosterPackPrices = { 100, 150, 250 };
	private static readonly int[] skipPackPrices = { 250, 400, 700 };
	private static readonly int[] livesPackSizes = { 3, 5, 10, 20, 30 };
	private static readonly int[] livesPackPrices = { 60, 90, 160, 300, 420 };

	// The coin packs and their market prices, in the order of PurchasePanelManager.buyCoinsPack.
	private static readonly int[] coinPackSizes = { 200, 1000, 2000, 5000, 20000, 50000 };
	/// <summary>
	/// coinPackPrices[i] is the market price of coinPackSizes[i], and the loop runs over
	/// packs.Length, so both arrays must keep the same length.
	/// </summary>
	private static readonly double[] coinPackPrices = { 1.99, 2.99, 4.99, 6.99, 20.99, 30.99 };

	public VirtualCurrency[] GetCurrencies () {
		return new VirtualCurrency[] { COINS };
	}

	public VirtualGood[] GetGoods () {
		var goods = new System.Collections.Generic.List<VirtualGood> { SNAILS, BOOSTERS, SKIPS, LIVES, NO_ADS };
		addPacks (goods, SNAILS, powerUpPackSizes, snailPackPrices);
		addPacks (goods, BOOSTERS, powerUpPackSizes, boosterPackPrices);
		addPacks (goods, SKIPS, powerUpPackSizes, skipPackPrices);
		addPacks (goods, LIVES, livesPackSizes, livesPackPrices);
		return goods.ToArray ();
	}

	public VirtualCurrencyPack[] GetCurrencyPacks () {
		var packs = new VirtualCurrencyPack[coinPackSizes.Length];
		for (int i = 0; i < packs.Length; i++) {
			// The same id serves as the pack's item id and its market product id, and it ends in
			// the size, for example "currency_pack_200".
			string id = "com.sybedor.sylalin.currency_pack_" + coinPackSizes[i];
			packs[i] = new VirtualCurrencyPack (coinPackSizes[i] + " coins", id, coinPackSizes[i], COINS_ITEM_ID,
				new PurchaseWithMarket (id, coinPackPrices[i]));
		}
		return packs;
	}

	// Packs are named "<size>_<good>_pack", as PurchasePanelManager names them.
	private static void addPacks (System.Collections.Generic.List<VirtualGood> goods, VirtualGood good, int[] sizes, int[] prices) {
		for (int i = 0; i < sizes.Length; i++) {
			// good.ItemId ties the pack to the single-use good it contains. For example, LIVES at
			// size 5 and price 90 gives the id "5_lives_pack", the name "A pack of 5 Life" and a
			// cost of 90 coins.
			goods.Add (new SingleUsePackVG (good.ItemId, sizes[i], "A pack of " + sizes[i] + " " + good.Name,
				sizes[i] + "_" + good.ItemId + "_pack", new PurchaseWithVirtualItem (COINS_ITEM_ID, prices[i])));
		}
	}
}
