// Stands in for the Soomla Store SDK (Soomla.Store): the item classes the game builds, the store
// events, and an inventory that keeps balances in PlayerPrefs. The market answers every purchase
// unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        /// <summary>
        /// Product id and price are dropped; the real class keeps them so the market can charge for
        /// the item.
        /// </summary>
        public PurchaseWithMarket(string productId, double price)
        {
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
        {
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class VirtualCategory
    {
    }

    public static class StoreEvents
    {
        public delegate void Action();

        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action OnRestoreTransactionsStarted = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<string> OnUnexpectedErrorInStore = delegate { };
    }

    public static class SoomlaStore
    {
        internal static readonly Dictionary<string, PurchasableVirtualItem> Items = new Dictionary<string, PurchasableVirtualItem>();

        public static void Initialize(IStoreAssets storeAssets)
        {
            foreach (VirtualCurrencyPack pack in storeAssets.GetCurrencyPacks())
                Items[pack.ItemId] = pack;
            foreach (VirtualGood good in storeAssets.GetGoods())
                Items[good.ItemId] = good;
            StoreEvents.OnSoomlaStoreInitialized();
        }
    }

    public static class StoreInventory
    {
        const string Prefix = "soomla.balance.";

        public static int GetItemBalance(string itemId)
        {
            return PlayerPrefs.GetInt(Prefix + itemId);
        }

        public static void GiveItem(string itemId, int amount)
        {
            PlayerPrefs.SetInt(Prefix + itemId, GetItemBalance(itemId) + amount);
        }

        public static void TakeItem(string itemId, int amount)
        {
            PlayerPrefs.SetInt(Prefix + itemId, Math.Max(0, GetItemBalance(itemId) - amount));
        }

        public static void BuyItem(string itemId, string payload)
        {
            PurchasableVirtualItem pvi;
            if (!SoomlaStore.Items.TryGetValue(itemId, out pvi))
            {
                StoreEvents.OnUnexpectedErrorInStore("Couldn't find a VirtualItem with itemId: " + itemId);
                return;
            }
            // Reports the purchase as started and then cancelled before returning, so balances
            // never change; the real store sends a market-priced item to the market's payment flow
            // and gives it only once paid.
            StoreEvents.OnItemPurchaseStarted(pvi);
            StoreEvents.OnMarketPurchaseStarted(pvi);
            StoreEvents.OnMarketPurchaseCancelled(pvi);
        }
    }
}
