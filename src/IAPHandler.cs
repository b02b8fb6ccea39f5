/*
 * Connects the Soomla store to GameManager. The constructor subscribes a handler to each listed
 * StoreEvents event, initializes SoomlaStore with RTBAssets and marks the store initialized. Only
 * a few handlers act: unexpected store errors open the error panel.
 * GameManager.Instance.restoreInitiated is cleared either by an arriving market purchase or,
 * together with an error panel, when a restore finishes while the flag is still set. The remaining
 * handlers are empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class IAPHandler : MonoBehaviour
{

    /// <summary>
    /// Subscribing before Initialize means any of these events raised during initialization already
    /// reach the handlers.
    /// </summary>
    public IAPHandler()
    {
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
        StoreEvents.OnIabServiceStarted += onIabServiceStarted;
        StoreEvents.OnIabServiceStopped += onIabServiceStopped;

        SoomlaStore.Initialize(new RTBAssets());

        // Set here as well as in onSoomlaStoreInitialized, so the flag is true as soon as the
        // constructor returns.
        GameManager.Instance.storeInitialized = true;
    }

    public void initialize()
    {
    }

    public void onUnexpectedStoreError(int errorCode)
    {
        // errorCode is not read; every error shows the same message.
        string message = "Oops! Something went wrong with the AppStore operation. Please try again.";

        GameManager.Instance.loadErrorPanel(message);
    }  

    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // Clearing the flag here stops onRestoreTransactionsFinished from showing its error once a
        // purchase has come in during a restore.
        if (GameManager.Instance.restoreInitiated)
        {
            GameManager.Instance.restoreInitiated = false;
        }
    }

    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
    }

    public void onMarketItemsRefreshFinished(List<MarketItem> items)
    {
        foreach (MarketItem mi in items)
        {
        }
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
    }

    public void onGoodEquipped(EquippableVG good)
    {
    }

    public void onGoodUnequipped(EquippableVG good)
    {
    }

    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
    {
    }

    public void onBillingSupported()
    {
    }

    public void onBillingNotSupported()
    {
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
    }

    public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
    }

    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
 
    }

    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
    }

    public void onRestoreTransactionsStarted()
    {
    }

    public void onRestoreTransactionsFinished(bool success)
    {
		// success is not read. The error shows only when no market purchase cleared the flag
		// during the restore, so a restore that completes with no purchase event still shows it.
		if (GameManager.Instance.restoreInitiated) 
		{
			GameManager.Instance.restoreInitiated = false;
			string message = "Oops! Something went wrong with the Appstore operation. Please try again.";
			GameManager.Instance.loadErrorPanel (message);
		}
    }

    public void onSoomlaStoreInitialized()
    {
        GameManager.Instance.storeInitialized = true;
    }

    public void onIabServiceStarted()
    {
    }

    public void onIabServiceStopped()
    {
    }
}
