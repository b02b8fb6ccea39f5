/*
 * Keeps one store setup alive across scenes: the first instance survives scene loads, and any
 * later duplicate removes its own component. Start subscribes to store events, then initializes
 * the store with RTBAssets; once the store is initialized, an 80-coin first-launch reward is given
 * if it is not yet owned.
 */
using UnityEngine;

using Soomla;
using Soomla.Store;

public class EconomyModel : MonoBehaviour
{
	private Reward firstLaunchReward;
	private static EconomyModel instance = null;

	private static string TAG = "EconomyModel";

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (this);
		}
	}

	void Start()
	{
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;

		firstLaunchReward = new VirtualItemReward ("first-launch", "Give Money at first launch", "jhulo_coins", 80);

		// Initializes the storage and all its related components.
		SoomlaStore.Initialize (new RTBAssets ());
	}

	public void onSoomlaStoreInitialized()
	{
		SoomlaUtils.LogDebug(TAG, "onSoomlaStoreInitialized");
		if (StoreInfo.Currencies.Count > 0)
		{
			try
			{
				// Checking Owned makes the 80 coins a one-time grant; the whole step is skipped
				// when the store lists no currencies.
				if (!firstLaunchReward.Owned) {
					firstLaunchReward.Give ();
				}
				SoomlaUtils.LogDebug (TAG, "Currency balance:" + StoreInventory.GetItemBalance (StoreInfo.Currencies [0].ItemId));

			}
			catch (VirtualItemNotFoundException e)
			{
				SoomlaUtils.LogError (TAG, e.Message);
			}
		}
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
	{
		SoomlaUtils.LogDebug (TAG, virtualCurrency + " " + balance + " " + amountAdded);
	}

	public void onUnexpectedStoreError(int errorCode) {
		SoomlaUtils.LogError (TAG, "error with code: " + errorCode);
	}
}
