using Soomla.Store;
using UnityEngine;

/// <summary>
/// Starts Soomla only when the shop targets the default market.
/// </summary>
public class SoomlaStoreInitializer : MonoBehaviour
{
    void Start()
    {
        // ShopController.instanc must already exist when Start runs.
        if (ShopController.instanc.TargetMarket == ShopController.MARKET.CafeBazar)
        {
            // Subscribed before Initialize so the initialized event is not missed.
            StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;

            // The other store events are subscribed only after initialization starts. Every
            // handler below is currently empty.
            SoomlaStore.Initialize(new SoomlaStoreAssest());

            StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
            StoreEvents.OnMarketPurchase += OnMarketPurchase;
            StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
            StoreEvents.OnItemPurchased += OnItemPurchased;
            StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
            StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        }
    }

    public void OnSoomlaStoreInitialized()
    {
    }

    public void onRestoreTransactionsStarted()
    {
        // IOS only event. 
        // Occurs when the store has started to restore the previous transactions.
    }

    public void onRestoreTransactionsFinished(bool success)
    {
        // IOS only event. 
        // Occurs when the store has finished to restore the previous transactions (successfully or not).
    }

    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        // Occurs when a purchase process is started in the market.
    }

    public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, System.Collections.Generic.Dictionary<string, string> extra)
    {
        // Occurs when the purchase of a PurchaseWithMarket item is finished successfully.
    }

    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        // Occurs when a purchase process in the market is cancelled.
    }

    public void OnItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
        // Occurs when a purchase process is started.
    }

    public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
        // Occurs when the purchase of an item is finished successfully.
    }

    public void OnUnexpectedErrorInStore(string err)
    {
        // Occurs when an unexpected error happens in store.
    }
}
