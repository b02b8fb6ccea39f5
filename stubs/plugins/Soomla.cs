// Stand-in for the Soomla store plug-in (Soomla, Soomla.Store, Soomla.Levelup), written from the
// game's calls. The catalogue comes from the IStoreAssets handed to SoomlaStore.Initialize;
// balances and rewards are kept in PlayerPrefs, so they survive a restart. A coin price is taken
// from the paying item; a market price goes to billing, which answers unpaid (cancelled, nothing
// given) unless a test's own call makes it pay. Restores find nothing. Events are raised as a
// store raises them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message) => Debug.Log("SOOMLA " + tag + ": " + message);

		public static void LogError(string tag, string message) => Debug.LogError("SOOMLA " + tag + ": " + message);
	}

	public abstract class Reward
	{
		readonly string id;

		protected Reward(string id) { this.id = id; }

		// Owned once given, kept across restarts.
		public bool Owned => PlayerPrefs.GetInt("soomla.reward." + id) == 1;

		public bool Give()
		{
			if (!GiveItems()) return false;
			PlayerPrefs.SetInt("soomla.reward." + id, 1);
			return true;
		}

		protected abstract bool GiveItems();
	}

	public class VirtualItemReward : Reward
	{
		readonly string associatedItemId;
		readonly int amount;

		public VirtualItemReward(string id, string name, string associatedItemId, int amount) : base(id)
		{
			this.associatedItemId = associatedItemId;
			this.amount = amount;
		}

		protected override bool GiveItems()
		{
			StoreInventory.GiveItem(associatedItemId, amount);
			return true;
		}
	}
}

namespace Soomla.Levelup
{
	// Named by a using directive only; nothing in it is called.
	internal static class NamespaceAnchor { }
}

namespace Soomla.Store
{
	public abstract class VirtualItem
	{
		public readonly string Name, ItemId;

		protected VirtualItem(string name, string itemId)
		{
			Name = name;
			ItemId = itemId;
		}

		public override string ToString() => ItemId;
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string itemId) : base(name, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public readonly PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string itemId, PurchaseType purchaseType) : base(name, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public readonly int CurrencyAmount;
		public readonly string CurrencyItemId;

		public VirtualCurrencyPack(string name, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
	}

	// A good used up one at a time.
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
	}

	// A pack that gives an amount of a single-use good.
	public class SingleUsePackVG : VirtualGood
	{
		public readonly string GoodItemId;
		public readonly int GoodAmount;

		public SingleUsePackVG(string goodItemId, int amount, string name, string itemId, PurchaseType purchaseType)
			: base(name, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
			GoodAmount = amount;
		}
	}

	// A good owned once and for all.
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType) { }
	}

	public abstract class EquippableVG : LifetimeVG
	{
		protected EquippableVG() : base(null, null, null) { }
	}

	public abstract class UpgradeVG : LifetimeVG
	{
		protected UpgradeVG() : base(null, null, null) { }
	}

	public abstract class PurchaseType { }

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public readonly string TargetItemId;
		public readonly int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public readonly MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	// The store's details (formatted price, currency) come only from the market, which is not
	// reached here, so they stay empty.
	public class MarketItem
	{
		public readonly string ProductId;
		public readonly double Price;
		public string MarketPriceAndCurrency;
		public string MarketCurrencyCode;
		public long MarketPriceMicros;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
			MarketPriceMicros = (long)Math.Round(price * 1000000);
		}
	}

	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("Not enough funds to buy " + itemId) { }
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string itemId) : base("No virtual item with id " + itemId) { }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<EquippableVG> OnGoodEquipped;
		public static Action<EquippableVG> OnGoodUnEquipped;
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static Action OnBillingSupported;
		public static Action OnBillingNotSupported;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static Action OnSoomlaStoreInitialized;
		public static Action<int> OnUnexpectedStoreError;
		public static Action OnIabServiceStarted;
		public static Action OnIabServiceStopped;
	}

	public static class StoreInfo
	{
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		public static List<VirtualCurrency> Currencies { get; private set; } = new List<VirtualCurrency>();

		// Null for an id that the catalogue does not hold.
		public static VirtualItem GetItemByItemId(string itemId) => items.TryGetValue(itemId, out VirtualItem item) ? item : null;

		internal static void Build(IStoreAssets assets)
		{
			items.Clear();
			Currencies = new List<VirtualCurrency>(assets.GetCurrencies());
			foreach (VirtualItem item in Currencies) items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetGoods()) items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetCurrencyPacks()) items[item.ItemId] = item;
		}

		internal static VirtualItem Require(string itemId) =>
			GetItemByItemId(itemId) ?? throw new VirtualItemNotFoundException(itemId);
	}

	public static class StoreInventory
	{
		static string Key(string itemId) => "soomla.balance." + itemId;

		public static int GetItemBalance(string itemId)
		{
			StoreInfo.Require(itemId);
			return PlayerPrefs.GetInt(Key(itemId));
		}

		public static void GiveItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.Require(itemId);
			if (item is VirtualCurrencyPack currencyPack) GiveItem(currencyPack.CurrencyItemId, currencyPack.CurrencyAmount * amount);
			else if (item is SingleUsePackVG goodPack) GiveItem(goodPack.GoodItemId, goodPack.GoodAmount * amount);
			else if (item is LifetimeVG) SetBalance(item, amount > 0 ? 1 : GetItemBalance(itemId), amount);
			else SetBalance(item, GetItemBalance(itemId) + amount, amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.Require(itemId);
			SetBalance(item, Math.Max(0, GetItemBalance(itemId) - amount), -amount);
		}

		public static void BuyItem(string itemId) => BuyItem(itemId, "");

		// A coin price is paid from the balance or throws InsufficientFundsException; a market
		// price goes to billing.
		public static void BuyItem(string itemId, string payload)
		{
			var item = StoreInfo.Require(itemId) as PurchasableVirtualItem;
			if (item == null) throw new VirtualItemNotFoundException(itemId);
			if (item.PurchaseType is PurchaseWithVirtualItem price)
			{
				if (GetItemBalance(price.TargetItemId) < price.Amount) throw new InsufficientFundsException(itemId);
				StoreEvents.OnItemPurchaseStarted?.Invoke(item);
				TakeItem(price.TargetItemId, price.Amount);
				GiveItem(itemId, 1);
				StoreEvents.OnItemPurchased?.Invoke(item, payload);
				return;
			}
			StoreEvents.OnMarketPurchaseStarted?.Invoke(item);
			if (!MarketBilling.Charge(item))
			{
				StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
				return;
			}
			StoreEvents.OnMarketPurchase?.Invoke(item, payload, new Dictionary<string, string>());
			GiveItem(itemId, 1);
			StoreEvents.OnItemPurchased?.Invoke(item, payload);
		}

		static void SetBalance(VirtualItem item, int balance, int added)
		{
			PlayerPrefs.SetInt(Key(item.ItemId), balance);
			if (item is VirtualCurrency currency) StoreEvents.OnCurrencyBalanceChanged?.Invoke(currency, balance, added);
			else if (item is VirtualGood good) StoreEvents.OnGoodBalanceChanged?.Invoke(good, balance, added);
		}
	}

	// Billing on this machine reaches no market: each purchase answers unpaid, unless a test has
	// asked, for the next purchase only, that it pays.
	public static class MarketBilling
	{
		static bool payNext;

		// For tests only: the next market purchase is paid.
		public static void PayNextPurchase() => payNext = true;

		internal static bool Charge(PurchasableVirtualItem item)
		{
			bool paid = payNext;
			payNext = false;
			MarketItem product = ((PurchaseWithMarket)item.PurchaseType).MarketItem;
			Debug.Log("Billing: " + product.ProductId + (paid ? " paid" : " not paid, purchase cancelled"));
			return paid;
		}
	}

	public static class SoomlaStore
	{
		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.Build(storeAssets);
			SoomlaUtils.LogDebug("SoomlaStore", "initialized");
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
			return true;
		}

		// Started now; finished when billing answers, on the next frame, with nothing restored.
		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted?.Invoke();
			var answer = new GameObject("SoomlaRestore");
			UnityEngine.Object.DontDestroyOnLoad(answer);
			answer.AddComponent<RestoreAnswer>();
		}

		sealed class RestoreAnswer : MonoBehaviour
		{
			void Start()
			{
				SoomlaUtils.LogDebug("SoomlaStore", "restore finished, nothing to restore");
				StoreEvents.OnRestoreTransactionsFinished?.Invoke(true);
				Destroy(gameObject);
			}
		}
	}
}
