/*
 * Handles in-game store actions through the Soomla store API. The pack methods map a requested
 * count to a fixed item id and call StoreInventory.BuyItem. A UnityException shows an error panel,
 * and an InsufficientFundsException offers a coin top-up through buyRemainingCoins. The Confirm
 * variants buy nothing: they record type and count in the GameManager singleton and show a
 * confirmation panel, and buyInApps later reads those values to make the purchase. Feedback panels
 * are prefabs loaded from Resources, sent their text through a TheStart message, parented beside
 * this panel and put on the Player sorting layer; cleanup destroys this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class PurchasePanelManager : MonoBehaviour
{

    private GameObject unlockLevelsPanel;
    /// <summary>
    /// Holds the most recently created error panel; each error helper overwrites it.
    /// </summary>
    private GameObject errorPanel;
    private GameObject buyRemainingCoinsPanel;

    private int value;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// For an item priced in virtual currency, it buys only when the coin balance covers the amount
    /// and otherwise does nothing. For a market-priced item, it starts the store purchase and then
    /// destroys this panel. Items that are not purchasable are ignored.
    /// </summary>
    void buyVirtualGood(string itemId)
    {
        int virtual_price = -1;

        VirtualItem item = StoreInfo.GetItemByItemId(itemId);
        if (item is PurchasableVirtualItem)
        {
            PurchaseType p_type = ((PurchasableVirtualItem)item).PurchaseType;
            if (p_type is PurchaseWithVirtualItem)
            {
                virtual_price = ((PurchaseWithVirtualItem)p_type).Amount;

                if (StoreInventory.GetItemBalance("jhulo_coins") >= virtual_price)
                {
                    StoreInventory.BuyItem(itemId);

                }
            }
            else
            {
                try
                {
                    var marketItem = ((PurchaseWithMarket)p_type).MarketItem;
                    StoreInventory.BuyItem(itemId);
                    // Runs only if BuyItem returned without throwing; on a UnityException this
                    // panel stays open and an error panel is added on top.
                    cleanup();
                }
                catch (UnityException e)
                {
                    loadErrorPanel();
                }
            }
        }
    }

    /// <summary>
    /// The GameManager flag is set only if RestoreTransactions did not throw. A UnityException is
    /// swallowed and leaves this panel open, since cleanup is skipped.
    /// </summary>
    public void restore()
    {
        
        try
        {
            // Restore Market Purchases
            SoomlaStore.RestoreTransactions();
            Singleton<GameManager>.Instance.restoreInitiated = true;
            cleanup();
        }
        catch(UnityException e)
        {
        }
    }

    void initiatePurchase()
    {

    }

    public void removeAds()
    {
        // A balance of zero or less means the no-ads item is not owned yet; otherwise only an
        // already-removed message is shown and this panel stays open.
        if (StoreInventory.GetItemBalance(RTBAssets.NO_ADS.ItemId) <= 0)
        {
            Debug.Log("SOOMLA/UNITY wants to buy: " + RTBAssets.NO_ADS.Name);

            try
            {
                StoreInventory.BuyItem(RTBAssets.NO_ADS.ItemId);

            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
        }
        else
        {
            adsRemoveAlreadyPurchased();
        }
        
    }

    public void cancelPurchase()
    {
        cleanup();
    }

    public void Update()
    {

    }

    /// <summary>
    /// Only the six listed pack sizes map to an item id; any other count plays the click sound and
    /// buys nothing.
    /// </summary>
    public void buyCoinsPack(int coins)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;

        switch (coins)
        {
            case 200:
                item = "com.sybedor.sylalin.currency_pack_200";
                break;
            case 1000:
                item = "com.sybedor.sylalin.currency_pack_1000";
                break;
            case 2000:
                item = "com.sybedor.sylalin.currency_pack_2000";
                break;
            case 5000:
                item = "com.sybedor.sylalin.currency_pack_5000";
                break;
            case 20000:
                item = "com.sybedor.sylalin.currency_pack_20000";
                break;
            case 50000:
                item = "com.sybedor.sylalin.currency_pack_50000";
                break;
        }

        if (item != null)
        {
            try
            {
                StoreInventory.BuyItem(item, "");
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
        }
    }

    /// <summary>
    /// Lives packs are bought with coins, so a shortfall surfaces as InsufficientFundsException and
    /// opens a top-up offer for the same item.
    /// </summary>
    public void buyLivesPack(int lives)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;

        switch (lives)
        {
            case 5:
                item = "5_lives_pack";
                break;
            case 10:
                item = "10_lives_pack";
                break;
            case 20:
                item = "20_lives_pack";
                break;
            case 30:
                item = "30_lives_pack";
                break;
            case 3:
                item = "3_lives_pack";
                break;
        }

        if (item != null)
        {
            try
            {
                StoreInventory.BuyItem(item);
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
            catch (InsufficientFundsException)
            {
                //Not enough coins - should not happen for these listed coins at least
                Debug.Log("InsufficientFundsException");
                buyRemainingCoins(item);
            }
        }
    }

    /// <summary>
    /// For a virtual-priced item, the price comes from GetAmountForItem. For example, a price of
    /// 750 with a balance of 300 leaves 450 missing, so the 1000 pack is offered. A shortfall above
    /// 50000 matches no branch and opens the panel with 0.
    /// </summary>
    public void buyRemainingCoins(string itemId)
    {
        int coinsRequired = 0;
        int amountForItem = (int)GetAmountForItem(itemId);
        int availableBalance = StoreInventory.GetItemBalance("jhulo_coins");


        if (availableBalance < amountForItem) {
            
            int remainingCoins = amountForItem - availableBalance;
            
            // Each branch picks the smallest pack covering the shortfall; the lower bounds repeat
            // what earlier branches already ruled out.
            if (remainingCoins <= 200)
            {
                
                coinsRequired = 200;
                string stringPrice = getPriceForItem("com.sybedor.sylalin.currency_pack_200");
            
            } else if (remainingCoins <= 1000 && remainingCoins > 200){
                
                coinsRequired = 1000;
                string stringPrice = getPriceForItem("com.sybedor.sylalin.currency_pack_1000");
            
            } else if (remainingCoins <= 2000 && remainingCoins > 1000)
            {
                
                coinsRequired = 2000;
                string stringPrice = getPriceForItem("com.sybedor.sylalin.currency_pack_2000");
            
            } else if (remainingCoins <= 5000 && remainingCoins > 2000)
            {
                
                coinsRequired = 5000;
                string stringPrice = getPriceForItem("com.sybedor.sylalin.currency_pack_5000");
            
            } else if (remainingCoins <= 20000 && remainingCoins > 5000)
            {
                
                coinsRequired = 20000;
                string stringPrice = getPriceForItem("com.sybedor.sylalin.currency_pack_20000");
            
            } else if (remainingCoins <= 50000 && remainingCoins > 20000)
            {
                
                coinsRequired = 50000;
                string stringPrice = getPriceForItem("com.sybedor.sylalin.currency_pack_50000");
            
            }

            createbuyRemainingCoinsPanel(coinsRequired);
        } else
        {
            
            Debug.Log("This shud never happen");
        
        }
    }

    private string type = "";

    /// <summary>
    /// The as cast yields null when the resource is missing or not a GameObject, and the check then
    /// stops early. SetParent with false keeps the prefab's local layout under the new parent.
    /// </summary>
    public void createbuyRemainingCoinsPanel(int coinsRequired)
    {
        buyRemainingCoinsPanel = Instantiate(Resources.Load("levels/PurchaseRemaningCoinsPanel", typeof(GameObject))) as GameObject;

        if (!buyRemainingCoinsPanel)
        {
            Debug.Log("PurchaseRemaningCoinsPanel NOT created");
            return;
        }


        buyRemainingCoinsPanel.SendMessage("TheStart", coinsRequired);
        buyRemainingCoinsPanel.transform.SetParent(transform.parent, false);

        buyRemainingCoinsPanel.transform.GetComponent<Canvas>().sortingLayerName = "Player";

    }

    /// <summary>
    /// Returns -1 when the item is not purchasable. Otherwise it returns the virtual amount, or for
    /// market items the price in micro-units as reported by the store, so 0.99 becomes 990000.
    /// </summary>
    public long GetAmountForItem(string itemID)
    {

        long virtual_price = -1;

        VirtualItem item = StoreInfo.GetItemByItemId(itemID);
        if (item is PurchasableVirtualItem)
        {
            PurchaseType p_type = ((PurchasableVirtualItem)item).PurchaseType;
            if (p_type is PurchaseWithVirtualItem)
            {
                virtual_price = ((PurchaseWithVirtualItem)p_type).Amount;
            }
            else
            {
                virtual_price = ((PurchaseWithMarket)p_type).MarketItem.MarketPriceMicros;
            }
        }
        return virtual_price;
    }

    /// <summary>
    /// Assumes the id names a purchasable, market-priced item, because both casts are unchecked.
    /// The store's price-with-currency string is preferred, with Price formatted to two decimals as
    /// the fallback.
    /// </summary>
    public string getPriceForItem(string itemid)
    {
        PurchaseType purchaseType = ((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemid)).PurchaseType;

        MarketItem item = ((PurchaseWithMarket)purchaseType).MarketItem;
        string stringPrice = item.MarketPriceAndCurrency;

        if (string.IsNullOrEmpty(stringPrice))
        {
            stringPrice = item.Price.ToString("0.00");
        }
        string currency = item.MarketCurrencyCode;

        string formattedStringPrice = "$0.99";

        // With currency USD and price 4.99, the result is USD 4.99. With an empty code,
        // Contains("") is true, so 4.99 stays as it is and then gets a dollar sign because it is
        // one of the listed values. A null code returns the price string untouched.
        if (currency != null)
        {
            formattedStringPrice = stringPrice;
            if (!formattedStringPrice.Contains(currency))
            {
                formattedStringPrice = currency + " " + stringPrice;
            }

            formattedStringPrice = formattedStringPrice.Trim();
            //For some stores, we are getting price as only value (without currency) and currency as ""
            if (currency.Length == 0 && (formattedStringPrice.CompareTo("1.99") == 0 || formattedStringPrice.CompareTo("2.99") == 0 || formattedStringPrice.CompareTo("4.99") == 0 || formattedStringPrice.CompareTo("6.99") == 0 || formattedStringPrice.CompareTo("20.99") == 0 || formattedStringPrice.CompareTo("30.99") == 0))
            {
                formattedStringPrice = "$" + stringPrice;
            }
        }
        else
        {
            formattedStringPrice = stringPrice;
        }

        return formattedStringPrice;
    }

    /// <summary>
    /// The success panel is shown as soon as BuyItem returns; a shortfall instead routes to the
    /// top-up offer.
    /// </summary>
    public void buySkipsPack(int skips)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;
        string msg = "";

        switch (skips)
        {
            case 3:
                item = "3_skips_pack";
                msg = "a pack of 3 skips";
                break;
            case 5:
                item = "5_skips_pack";
                msg = "a pack of 5 skips";
                break;
            case 10:
                item = "10_skips_pack";
                msg = "a pack of 10 skips";
                break;
            case 1:
                item = "skips";
                msg = "1 skip";
                break;
        }

        if (item != null)
        {
            try
            {
                StoreInventory.BuyItem(item);
                string successMsg = "Your purchase of " + msg + " was successful!";
                loadPurchaseSuccessPanel(successMsg);
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
            catch (InsufficientFundsException)
            {
                //Not enough coins - should not happen for these listed coins at least
                buyRemainingCoins(item);
            }
        }
    }


    /// <summary>
    /// This is the second step after a Confirm method: the stored type picks the pack method. This
    /// panel is destroyed whatever the type, even when nothing matched.
    /// </summary>
    public void buyInApps()
    {
        string p_type = Singleton<GameManager>.Instance.purchaseItemType;
        int val = Singleton<GameManager>.Instance.purchaseItemValue;
        print("Value = " + val + " type = " + p_type);

        if (string.Compare(p_type, "snails") == 0)
        {
            buySnailsPack(val);
        }
        if (string.Compare(p_type, "boosters") == 0)
        {
            buyBoostersPack(val);
        }
        if (string.Compare(p_type, "skips") == 0)
        {
            buySkipsPack(val);
        }

        cleanup();
    }

    /// <summary>
    /// Type and count are stored before the switch, so even an unsupported count is recorded for
    /// buyInApps.
    /// </summary>
    public void buySkipsPackConfirm(int skips)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;
        string msg = "";
        Singleton<GameManager>.Instance.purchaseItemType = "skips";
        Singleton<GameManager>.Instance.purchaseItemValue = skips;

        switch (skips)
        {
            case 3:
                item = "3_skips_pack";
                msg = "a pack of 3 skips";
                break;
            case 5:
                item = "5_skips_pack";
                msg = "a pack of 5 skips";
                break;
            case 10:
                item = "10_skips_pack";
                msg = "a pack of 10 skips";
                break;
            case 1:
                item = "skips";
                msg = "1 skip";
                break;
        }

        if (item != null)
        {
            try
            {
                string successMsg = "Would you like to purchase " + msg + " ?";
                loadPurchaseConfirmPanel(successMsg);
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
            catch (InsufficientFundsException)
            {
                //Not enough coins - should not happen for these listed coins at least
                buyRemainingCoins(item);
            }
        }
    }

    /// <summary>
    /// Booster packs are shown to the player as shields; otherwise this follows the same buy flow
    /// as buySkipsPack.
    /// </summary>
    public void buyBoostersPack(int boosters)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;
        string msg = "";

        switch (boosters)
        {
            case 3:
                item = "3_boosters_pack";
                msg = "a pack of 3 shields";
                break;
            case 5:
                item = "5_boosters_pack";
                msg = "a pack of 5 shields";
                break;
            case 10:
                item = "10_boosters_pack";
                msg = "a pack of 10 shields";
                break;
            case 1:
                item = "boosters";
                msg = "1 shield";
                break;
        }

        if (item != null)
        {
            try
            {
                StoreInventory.BuyItem(item);
                string successMsg = "Your purchase of " + msg + " was successful!";
                loadPurchaseSuccessPanel(successMsg);
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
            catch (InsufficientFundsException)
            {
                //Not enough coins - should not happen for these listed coins at least
                buyRemainingCoins(item);
            }
        }
    }

    /// <summary>
    /// This is the shield counterpart of buySkipsPackConfirm and records boosters as the pending
    /// type.
    /// </summary>
    public void buyBoostersPackConfirm(int boosters)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;
        string msg = "";
        Singleton<GameManager>.Instance.purchaseItemType = "boosters";
        Singleton<GameManager>.Instance.purchaseItemValue = boosters;

        switch (boosters)
        {
            case 3:
                item = "3_boosters_pack";
                msg = "a pack of 3 shields";
                break;
            case 5:
                item = "5_boosters_pack";
                msg = "a pack of 5 shields";
                break;
            case 10:
                item = "10_boosters_pack";
                msg = "a pack of 10 shields";
                break;
            case 1:
                item = "boosters";
                msg = "1 shield";
                break;
        }

        if (item != null)
        {
            try
            {
                string successMsg = "Would you like to purchase " + msg + " ?";
                loadPurchaseConfirmPanel(successMsg);
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
            catch (InsufficientFundsException)
            {
                //Not enough coins - should not happen for these listed coins at least
                buyRemainingCoins(item);
            }
        }
    }

    /// <summary>
    /// Snail packs follow the same count-to-id mapping and buy flow as the other pack methods.
    /// </summary>
    public void buySnailsPack(int snails)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;
        string msg = "";

        switch (snails)
        {
            case 3:
                item = "3_snails_pack";
                msg = "a pack of 3 snails";
                break;
            case 5:
                item = "5_snails_pack";
                msg = "a pack of 5 snails";
                break;
            case 10:
                item = "10_snails_pack";
                msg = "a pack of 10 snails";
                break;
            case 1:
                item = "snails";
                msg = "1 snail";
                break;
        }

        if (item != null)
        {
            try
            {
                StoreInventory.BuyItem(item);
                string successMsg = "Your purchase of " + msg + " was successful!";
                loadPurchaseSuccessPanel(successMsg);
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
            catch (InsufficientFundsException)
            {
                //Not enough coins - should not happen for these listed coins at least
                buyRemainingCoins(item);
            }
        }
    }

    /// <summary>
    /// Records snails as the pending type for buyInApps, then asks for confirmation.
    /// </summary>
    public void buySnailsPackConfirm(int snails)
    {
        Singleton<GameManager>.Instance.playButtonClick();
        string item = null;
        string msg = "";
        Singleton<GameManager>.Instance.purchaseItemType = "snails";
        Singleton<GameManager>.Instance.purchaseItemValue = snails;

        switch (snails)
        {
            case 3:
                item = "3_snails_pack";
                msg = "a pack of 3 snails";
                break;
            case 5:
                item = "5_snails_pack";
                msg = "a pack of 5 snails";
                break;
            case 10:
                item = "10_snails_pack";
                msg = "a pack of 10 snails";
                break;
            case 1:
                item = "snails";
                msg = "1 snail";
                break;
        }

        if (item != null)
        {
            try
            {
                string successMsg = "Would you like to purchase " + msg + " ?";
                loadPurchaseConfirmPanel(successMsg);
            }
            catch (UnityException e)
            {
                loadErrorPanel();
            }
            catch (InsufficientFundsException)
            {
                //Not enough coins - should not happen for these listed coins at least
                buyRemainingCoins(item);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so code after a cleanup call in the same
    /// method still runs.
    /// </summary>
    void cleanup()
    {
        Resources.UnloadUnusedAssets();
        Destroy(gameObject);
    }


    /// <summary>
    /// Unlike purchaseAlreadyRestored and levelsAlreadyPurchased, this returns early on failure and
    /// leaves this panel open.
    /// </summary>
    void adsRemoveAlreadyPurchased()
    {
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;

        if (!errorPanel)
        {
            Debug.Log("errorPanel NOT created");
            return;
        }

        errorPanel.SendMessage("TheStart", "Ads have already been removed");
        errorPanel.transform.SetParent(transform.parent, false);

        errorPanel.transform.GetComponent<Canvas>().sortingLayerName = "Player";

    }

    /// <summary>
    /// This panel is destroyed whether or not the message panel could be created.
    /// </summary>
    void purchaseAlreadyRestored(string msg)
    {
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;

        if (!errorPanel)
        {
            Debug.Log("errorPanel NOT created");
            
        }else{
            errorPanel.SendMessage("TheStart", msg);
            errorPanel.transform.SetParent(transform.parent, false);

            errorPanel.transform.GetComponent<Canvas>().sortingLayerName = "Player";
        }

        cleanup();
    }

    /// <summary>
    /// The message panel is parented without setting the sorting layer, and this panel is then
    /// destroyed.
    /// </summary>
    void levelsAlreadyPurchased()
    {
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;

        if (!errorPanel)
        {
            Debug.Log("errorPanel NOT created");
        }
        else
        {
            errorPanel.SendMessage("TheStart", "Additional 50 Levels have already been unlocked");
            errorPanel.transform.SetParent(transform.parent, false);
        }
        cleanup();
    }

    /// <summary>
    /// The success panel is independent of this one, and this panel is not destroyed here.
    /// </summary>
    void loadPurchaseSuccessPanel(string msg)
    {
        GameObject purchaseSuccessPanel = Instantiate(Resources.Load("levels/PurchaseSuccessfulPanel", typeof(GameObject))) as GameObject;

        if (!purchaseSuccessPanel)
        {
            Debug.Log("purchasePanel NOT created");
        }
        else
        {
            purchaseSuccessPanel.SendMessage("TheStart", msg);
            purchaseSuccessPanel.transform.SetParent(transform.parent, false);
            purchaseSuccessPanel.transform.GetComponent<Canvas>().sortingLayerName = "Player";
        }
    }

    void loadPurchaseConfirmPanel(string msg)
    {
        GameObject purchasePanel = Instantiate(Resources.Load("levels/PurchaseConfirmPanel", typeof(GameObject))) as GameObject;

        if (!purchasePanel)
        {
            Debug.Log("purchaseConfirmPanel NOT created");
        }
        else
        {
            purchasePanel.SendMessage("TheStart", msg);
            purchasePanel.transform.SetParent(transform.parent, false);
            purchasePanel.transform.GetComponent<Canvas>().sortingLayerName = "Player";
        }
    }

    /// <summary>
    /// A generic retry message; this panel stays open behind it.
    /// </summary>
    void loadErrorPanel()
    {
        errorPanel = Instantiate(Resources.Load("levels/ErrorPanel", typeof(GameObject))) as GameObject;

        if (!errorPanel)
        {
            Debug.Log("errorPanel NOT created");
        }else{
            errorPanel.SendMessage("TheStart", "Oops! Something went wrong. Please try again");
            errorPanel.transform.SetParent(transform.parent, false);

            errorPanel.transform.GetComponent<Canvas>().sortingLayerName = "Player";
        }
    }


    public void unlockLevels()
    {
    }
}
