// Stand-in for the Prime31 Google in-app billing plug-in. It answers unpaid: nothing is ever bought
// here. Only a test's own call may say what is owned (GoogleIAB.ownedForTest); the host never does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase { public string productId; }
    public class GoogleSkuInfo { public string productId; }

    public static class GoogleIABManager
    {
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

        internal static void PurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
        internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
    }

    public static class GoogleIAB
    {
        /// <summary>What a test owns; empty unless a test's own call fills it.</summary>
        public static List<string> ownedForTest = new List<string>();

        public static void init(string publicKey) { }

        public static void purchaseProduct(string sku)
        {
            if (!ownedForTest.Contains(sku))
            {
                Debug.Log("billing: nothing was paid for " + sku);
                return;
            }
            GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku });
        }

        public static void queryInventory(string[] skus)
        {
            var purchases = new List<GooglePurchase>();
            var infos = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
            {
                infos.Add(new GoogleSkuInfo { productId = sku });
                if (ownedForTest.Contains(sku)) purchases.Add(new GooglePurchase { productId = sku });
            }
            GoogleIABManager.QueryInventorySucceeded(purchases, infos);
        }
    }
}
