/*
 * Wraps the Prime31 Google Play billing plugin: Init starts the plugin, StartEvent attaches this
 * object's handlers to the plugin's static events, and DeleteEvent detaches them. When billing is
 * reported as supported, the seven product identifiers listed in billingSupportedEvent are
 * queried. Owned purchases from that query, and each later successful purchase, are appended to
 * purchasedList. The whole list is then handed to purchaseListener. None of the handlers run
 * unless StartEvent has been called.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleInApp {
    /// <summary>
    /// Optional callback, checked for null before each use. Every notification passes the same
    /// purchasedList object, not a copy, so a receiver that keeps it will see later additions.
    /// </summary>
    public System.Action<List<Prime31.GooglePurchase>> purchaseListener;
    /// <summary>
    /// Entries accumulate: nothing in this class removes them. Each inventory result or purchase
    /// adds to what is already held.
    /// </summary>
    public List<Prime31.GooglePurchase> purchasedList = new List<Prime31.GooglePurchase>();

    public GoogleInApp() {

    }

    public void Init() {
        Prime31.GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
    }

    /// <summary>
    /// The events are static and C# delegates allow repeats, so calling this twice would run every
    /// handler twice per event. Pair each call with one DeleteEvent.
    /// </summary>
    public void StartEvent() {
        Prime31.GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        Prime31.GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        Prime31.GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        Prime31.GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        Prime31.GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        Prime31.GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        Prime31.GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Detaching matters because static events keep this instance reachable and keep delivering
    /// events to it until the handlers are removed.
    /// </summary>
    public void DeleteEvent() {
        Prime31.GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        Prime31.GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        Prime31.GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        Prime31.GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        Prime31.GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        Prime31.GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    void billingSupportedEvent() {
        // The inventory request covers exactly these seven identifiers, so a new product needs its
        // identifier added here.
        string[] queryStrings = { "com.galvoza.pjpoker.c.p2", "com.galvoza.pjpoker.c.p4", "com.galvoza.pjpoker.c.p7", "com.galvoza.pjpoker.c.p16", "com.galvoza.pjpoker.c.p30", "com.galvoza.pjpoker.c.p50", "com.galvoza.pjpoker.c.p60" };
        Prime31.GoogleIAB.queryInventory( queryStrings );
    }

    void billingNotSupportedEvent( string error ) {
    }

    /// <summary>
    /// Logs both lists, appends every returned purchase and then notifies the listener once. The
    /// listener is called even when no purchases came back, so it always gets a result after a
    /// successful query.
    /// </summary>
    void queryInventorySucceededEvent( List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus ) {
        Prime31.Utils.logObject( purchases );
        Prime31.Utils.logObject( skus );

        for (int i = 0; i < purchases.Count; i++) {
            purchasedList.Add( purchases[i] );
        }
        if (purchaseListener != null) {
            purchaseListener( purchasedList );
        }

    }

    void queryInventoryFailedEvent( string error ) {
    }

    void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ) {
    }

    /// <summary>
    /// Adds the single new purchase, then passes the full accumulated list rather than just this
    /// purchase.
    /// </summary>
    void purchaseSucceededEvent( Prime31.GooglePurchase purchase ) {
        purchasedList.Add( purchase );
        if (purchaseListener != null) {
            purchaseListener( purchasedList );
        }
    }

    /// <summary>
    /// Only response code 7 notifies the listener, with the list unchanged. Every other code is
    /// ignored, and so is the error text.
    /// </summary>
    void purchaseFailedEvent( string error, int response ) {
        if (response == 7) {
            if (purchaseListener != null) {
                purchaseListener( purchasedList );
            }
        }
    }

    /// <summary>
    /// Consume results are not acted on, so consumed purchases stay in purchasedList.
    /// </summary>
    void consumePurchaseSucceededEvent( Prime31.GooglePurchase purchase ) {
    }

    void consumePurchaseFailedEvent( string error ) {
    }
}
