// Stand-in for the OpenIAB billing plug-in (namespace OnePF). It answers unpaid: init reports
// billing supported, queryInventory returns an inventory with no purchases, purchaseProduct
// answers with purchaseFailedEvent, restoreTransactions restores nothing. Only a test's own call
// to OpenIAB.SucceedNextPurchase lets one purchase succeed.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }
    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public SearchStrategy storeSearchStrategy;
        public bool checkInventory;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }

    public class Purchase { public string Sku { get; internal set; } }
    public class SkuDetails { public string Sku { get; } public string Price { get; } }

    public class Inventory
    {
        internal readonly List<Purchase> m_purchases = new List<Purchase>();
        public List<Purchase> GetAllPurchases() { return new List<Purchase>(m_purchases); }
        /// <summary>
        /// Always null here, unlike the plug-in, which returns details for skus it has queried.
        /// </summary>
        public SkuDetails GetSkuDetails(string sku) { return null; }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action restoreSucceededEvent;
        public static event Action<string> restoreFailedEvent;

        internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
        internal static void Inventory(Inventory i) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(i); }
        internal static void Purchased(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
        internal static void PurchaseFailed(int code, string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, error); }
        internal static void Consumed(Purchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
        internal static void Restored() { if (restoreSucceededEvent != null) restoreSucceededEvent(); }
    }

    public static class OpenIAB
    {
        static bool s_succeedNext;
        /// <summary>For a test's own call only: the next purchase succeeds.</summary>
        public static void SucceedNextPurchase() { s_succeedNext = true; }

        /// <summary>
        /// The mapping is dropped here, unlike the plug-in, which records it.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { }
        /// <summary>
        /// Events fire synchronously inside each call here, and init ignores its options. The
        /// plug-in instead binds the store service and reports back later.
        /// </summary>
        public static void init(Options options) { OpenIABEventManager.BillingSupported(); }
        public static void unbindService() { }
        public static void queryInventory() { OpenIABEventManager.Inventory(new Inventory()); }
        public static void queryInventory(string[] skus) { OpenIABEventManager.Inventory(new Inventory()); }
        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (s_succeedNext)
            {
                s_succeedNext = false;
                OpenIABEventManager.Purchased(new Purchase { Sku = sku });
                return;
            }
            UnityEngine.Debug.Log("[billing] purchase of " + sku + " refused: unpaid");
            OpenIABEventManager.PurchaseFailed(-1005, "unpaid");
        }
        public static void consumeProduct(Purchase purchase) { OpenIABEventManager.Consumed(purchase); }
        public static void restoreTransactions() { OpenIABEventManager.Restored(); }
    }
}
