// Stand-in for Prime31's Google Play billing plugin; nothing is bought and no store is reached.
// It answers unpaid, on the engine's main thread at the next frame: init reports billing supported,
// queryInventory reports no purchases, purchaseProduct pauses and resumes the app as the store's screen
// does, then reports a failed purchase (response 6, not 7), consumeProduct reports the product
// consumed. Only a test's own call to GoogleIAB.ReportPurchaseSucceededForTests raises
// purchaseSucceededEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string orderId { get; set; }
        public string productId { get; set; }
        public string originalJson { get; set; }
        public string signature { get; set; }
    }

    public class GoogleSkuInfo
    {
    }

    public static class GoogleIAB
    {
        public static void init(string publicKey)
        {
            Engine.Post(() => GoogleIABManager.RaiseBillingSupported());
        }

        public static void queryInventory(string[] skus)
        {
            Engine.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>()));
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            // The store's purchase screen comes over the game: the app goes to the background, and
            // back a frame later. 6: the store's generic error.
            Engine.Post(() =>
            {
                Engine.SendApplicationPause(true);
                Engine.Post(() =>
                {
                    Engine.SendApplicationPause(false);
                    GoogleIABManager.RaisePurchaseFailed("Purchases are not available (billing stand-in)", 6);
                });
            });
        }

        public static void consumeProduct(string sku)
        {
            Engine.Post(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(new GooglePurchase { productId = sku }));
        }

        // For tests only: reports the given purchase as succeeded, as the store would after a payment.
        public static void ReportPurchaseSucceededForTests(GooglePurchase purchase)
        {
            Engine.Post(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
        }
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
#pragma warning disable 67 // some of these only a real store raises
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 67

        // What GoogleIAB reports (an event can only be raised by its own class).
        internal static void RaiseBillingSupported()
        {
            if (billingSupportedEvent != null)
            {
                billingSupportedEvent();
            }
        }

        internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            if (queryInventorySucceededEvent != null)
            {
                queryInventorySucceededEvent(purchases, skus);
            }
        }

        internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
        {
            if (purchaseSucceededEvent != null)
            {
                purchaseSucceededEvent(purchase);
            }
        }

        internal static void RaisePurchaseFailed(string error, int response)
        {
            if (purchaseFailedEvent != null)
            {
                purchaseFailedEvent(error, response);
            }
        }

        internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
        {
            if (consumePurchaseSucceededEvent != null)
            {
                consumePurchaseSucceededEvent(purchase);
            }
        }
    }

    public static class Utils
    {
        // The plugin writes the object to Unity's log; there is no log to write to here.
        public static void logObject(object obj)
        {
        }
    }
}
