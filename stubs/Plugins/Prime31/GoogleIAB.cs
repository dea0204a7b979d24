// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, IAP, IAPProduct, GooglePurchase).
// Billing answers unpaid: init reports billing supported, the store knows no products (so none has a price) and nothing
// is owned. Only a test's own call (IAP.MarkOwnedForTest) may mark a product owned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        public static void init(string publicKey)
        {
            Debug.Log("[billing] init");
            GoogleIABManager.RaiseBillingSupported();
        }
    }

    public static class GoogleIABManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        internal static void RaiseBillingSupported() { billingSupportedEvent?.Invoke(); }
    }

    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased, Canceled, Refunded }
        public string productId;
        public GooglePurchaseState purchaseState;
    }

    public class IAPProduct
    {
        public string productId;
        public string title;
        public string price;
    }

    public static class IAP
    {
        static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

        public static List<GooglePurchase> androidPurchasedItems { get { return new List<GooglePurchase>(owned); } }

        // The store has no product data: the completion gets an empty list.
        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            Debug.Log("[billing] product data requested for " + (androidSkus?.Length ?? 0) + " skus: none is on sale");
            completionHandler?.Invoke(new List<IAPProduct>());
        }

        // Test-only: marks a product owned (restored by the game's next restore) or, with false, not owned.
        public static void MarkOwnedForTest(string productId, bool isOwned = true)
        {
            owned.RemoveAll(p => p.productId == productId);
            if (isOwned) owned.Add(new GooglePurchase { productId = productId, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
        }
    }
}
