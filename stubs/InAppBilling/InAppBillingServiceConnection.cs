// Stands in for the Xamarin.InAppBilling library (Google Play in-app billing). There is no store
// here: Connect() reports the connection, the inventory lists the asked SKUs without prices, and
// every purchase is answered as not made, so nothing is ever paid for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.InAppBilling
{
    public class InAppBillingServiceConnection
    {
        public InAppBillingServiceConnection(Android.App.Activity activity, string publicKey)
        {
            BillingHandler = new InAppBillingHandler();
        }

        public event System.Action OnConnected;

        public InAppBillingHandler BillingHandler { get; private set; }

        /// <summary>
        /// OnConnected runs synchronously inside Connect here, unlike the library, which raises it
        /// later once the billing service is bound.
        /// </summary>
        public void Connect()
        {
            if (OnConnected != null)
                OnConnected();
        }

        public void Disconnect() { }
    }

#pragma warning disable CS0067 // events a store without purchases never raises
    public class InAppBillingHandler
    {
        // Play billing response codes.
        const int BillingUnavailable = 3;
        const int ItemNotOwned = 8;

        public event Action<int, Android.OS.Bundle> OnGetProductsError;
        public event Action<Android.OS.Bundle> OnInvalidOwnedItemsBundleReturned;
        public event Action<int, string> OnProductPurchasedError;
        public event Action<int, string> OnPurchaseConsumedError;
        public event Action<string> OnPurchaseConsumed;
        public event Action<int, Purchase> OnProductPurchaseCompleted;
        public event Action<string> InAppBillingProcesingError;

        public Task<IList<Product>> QueryInventoryAsync(IList<string> skus, string itemType)
        {
            IList<Product> products = skus.Select(sku => new Product { ProductId = sku, Type = itemType }).ToList();
            return Task.FromResult(products);
        }

        public void BuyProduct(Product product)
        {
            if (OnProductPurchasedError != null)
                OnProductPurchasedError(BillingUnavailable, product == null ? null : product.ProductId);
            if (InAppBillingProcesingError != null)
                InAppBillingProcesingError("The purchase was not made:\nbilling is not available\non this device.");
        }

        /// <summary>
        /// Does nothing in this stub, while the library's handler reads the purchase result from
        /// the intent and raises the purchase events.
        /// </summary>
        public void HandleActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data) { }

        public bool ConsumePurchase(string token)
        {
            if (OnPurchaseConsumedError != null)
                OnPurchaseConsumedError(ItemNotOwned, token);
            return false;
        }
    }
#pragma warning restore CS0067

    public class Product
    {
        public string Description { get; set; }
        public string Price { get; set; }
        public string ProductId { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
    }

    public class Purchase
    {
        public int PurchaseState { get; set; }
        public string ProductId { get; set; }
    }

    public static class ItemType
    {
        public const string Product = "inapp";
    }
}

namespace Xamarin.InAppBilling.Utilities
{
    public static class Security
    {
        public static string Unify(string[] parts, int[] order)
        {
            return string.Concat(order.Select(i => parts[i]));
        }
    }
}
