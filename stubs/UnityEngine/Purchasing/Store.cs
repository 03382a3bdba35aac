// Stand-in for the engine's Purchasing part: the app store's billing service behind IAPManager.
// The game initializes it with its products, asks it to purchase one or to restore the purchases,
// and hears back through its listener: a purchase succeeded, or failed with the store's reason.
// No payment can be made here, so every purchase answers PaymentDeclined, unless a test's own call
// (ApprovePurchaseForTest) has approved that product beforehand.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseFailureReason { UserCancelled, PaymentDeclined, ProductUnavailable }

    /// What the store calls back.
    public interface IStoreListener
    {
        void OnInitialized();
        void OnPurchased(string sku);
        void OnPurchaseFailed(string sku, PurchaseFailureReason reason);
    }

    public static class Store
    {
        static IStoreListener listener;
        static readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();
        static readonly Dictionary<string, int> approved = new Dictionary<string, int>();
        /// The non-consumables this account has paid for; a restore reports them again.
        static readonly List<string> owned = new List<string>();

        public static void Initialize(IStoreListener storeListener, Dictionary<string, ProductType> catalogue)
        {
            listener = storeListener;
            products.Clear();
            foreach (KeyValuePair<string, ProductType> p in catalogue) products[p.Key] = p.Value;
            listener.OnInitialized();
        }

        public static void Purchase(string sku)
        {
            if (!products.TryGetValue(sku, out ProductType type))
            {
                listener.OnPurchaseFailed(sku, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (approved.GetValueOrDefault(sku) == 0)
            {
                listener.OnPurchaseFailed(sku, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            approved[sku]--;
            if (type == ProductType.NonConsumable && !owned.Contains(sku)) owned.Add(sku);
            listener.OnPurchased(sku);
        }

        public static void RestorePurchases()
        {
            foreach (string sku in owned.ToArray()) listener.OnPurchased(sku);
        }

        /// A new machine: no account, nothing approved.
        internal static void Reset()
        {
            listener = null;
            products.Clear();
            approved.Clear();
            owned.Clear();
        }

        /// FOR TESTS ONLY: approves the next purchase of this product, as a paying user would. Only
        /// a test calls it; nothing in the game, the start, a setting or the data does.
        public static void ApprovePurchaseForTest(string sku)
        {
            approved[sku] = approved.GetValueOrDefault(sku) + 1;
        }
    }
}
