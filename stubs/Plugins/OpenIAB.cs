// Stand-in for the OpenIAB Unity plug-in (OnePF): no store is reached, and it answers unpaid. init
// reports billing supported, queryInventory an inventory with no purchase, consumeProduct success.
// Only a test's own call raises a purchase or hands in an inventory that owns a SKU.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF {
	public static class OpenIAB_Android {
		public const string STORE_GOOGLE = "com.google.play";
	}

	public static class OpenIAB {
		public static Dictionary<string, string> storeKeys;
		public static string[] queried;
		public static bool bound;

		public static void init(Dictionary<string, string> keys) {
			storeKeys = keys;
			bound = true;
			OpenIABEventManager.billingSupportedEvent?.Invoke();
		}

		public static void queryInventory(string[] skus) {
			queried = skus;
			OpenIABEventManager.queryInventorySucceededEvent?.Invoke(new Inventory());
		}

		public static void consumeProduct(Purchase purchase) {
			OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase);
		}

		public static void unbindService() { bound = false; }
	}

	public static class OpenIABEventManager {
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<Purchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
	}

	public class Inventory {
		string[] owned;
		public Inventory(params string[] owned) { this.owned = owned; }
		public bool HasPurchase(string sku) { return owned.Contains(sku); }
		public override string ToString() { return "owned: " + string.Join(", ", owned); }
	}

	public class Purchase {
		public string Sku;
		public override string ToString() { return Sku; }
	}
}
