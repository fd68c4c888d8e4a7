// Stand-in for the OpenIAB billing plug-in (OnePF): OpenIAB, Options, Inventory, Purchase, SkuDetails, OpenIABEventManager.
// Billing answers UNPAID: init reports billing supported, the inventory has no products and no purchases, and every
// purchase fails ("unpaid"). Only a test's own call to OpenIAB.TestPurchase(sku) makes a purchase succeed; nothing in the
// game or the host calls it. Answers come back on a later frame through OpenIABEventManager, as the native plug-in's do.
using System;
using System.Collections.Generic;
using OnePF;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }
	public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int discoveryTimeoutMs = 5000;
		public bool checkInventory = true;
		public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public SearchStrategy storeSearchStrategy = SearchStrategy.INSTALLER;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class SkuDetails
	{
		public string ItemType, Sku, Type, Price, Title, Description, Json, CurrencyCode, PriceValue;
	}

	public class Purchase
	{
		public string ItemType, OrderId, PackageName, Sku, DeveloperPayload, Token, OriginalJson, Signature, AppstoreName;
		public long PurchaseTime;
		public int PurchaseState;
		public override string ToString() { return "Purchase " + Sku + " (" + OrderId + ")"; }
	}

	public class Inventory
	{
		readonly List<SkuDetails> skus;
		readonly List<Purchase> purchases;
		public Inventory(List<SkuDetails> skus, List<Purchase> purchases) { this.skus = skus; this.purchases = purchases; }
		public List<SkuDetails> GetAllAvailableSkus() { return skus; }
		public List<Purchase> GetAllPurchases() { return purchases; }
		public override string ToString() { return "Inventory: " + skus.Count + " skus, " + purchases.Count + " purchases"; }
	}

	public static class OpenIAB
	{
		static readonly Dictionary<string, string> skuMap = new Dictionary<string, string>();
		static readonly List<Purchase> owned = new List<Purchase>();
		static bool debugLog;
		static int orderNo;

		public static void enableDebugLogging(bool enabled) { debugLog = enabled; }
		/// <summary>
		/// This stub keeps one store SKU per sku and ignores storeName, whereas OpenIAB maps a sku
		/// separately for each store.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku) { skuMap[sku] = storeSku; }

		/// <summary>
		/// The options are ignored here and billing is always reported as supported on a later
		/// frame; OpenIAB connects to a store and can raise billingNotSupportedEvent.
		/// </summary>
		public static void init(Options options) { Log("init"); OpenIABEventManager.Post(() => OpenIABEventManager.RaiseBillingSupported()); }

		public static void queryInventory() { queryInventory(null); }
		public static void queryInventory(string[] skus) {
			Log("queryInventory");
			// Reports success with no SKU details, listing only purchases made through
			// TestPurchase and not yet consumed, unlike OpenIAB, which asks the store.
			var inv = new Inventory(new List<SkuDetails>(), new List<Purchase>(owned));
			OpenIABEventManager.Post(() => OpenIABEventManager.RaiseQueryInventorySucceeded(inv));
		}

		/// <summary>
		/// In this stub both purchase calls fail with code -1005 on a later frame; OpenIAB opens
		/// the store's purchase flow instead.
		/// </summary>
		public static void purchaseProduct(string sku, string developerPayload = "") { Unpaid(sku); }
		public static void purchaseSubscription(string sku, string developerPayload = "") { Unpaid(sku); }

		static void Unpaid(string sku) {
			Log("purchase " + sku + ": unpaid");
			OpenIABEventManager.Post(() => OpenIABEventManager.RaisePurchaseFailed(-1005, "unpaid"));
		}

		public static void consumeProduct(Purchase purchase) {
			bool had = purchase != null && owned.Remove(purchase);
			OpenIABEventManager.Post(() => {
				if (had) OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
				else OpenIABEventManager.RaiseConsumePurchaseFailed("not owned");
			});
		}

		/// <summary>Test hook (no game or host code calls it): the purchase of sku succeeds now.</summary>
		public static Purchase TestPurchase(string sku, string developerPayload = "") {
			string storeSku;
			var p = new Purchase {
				ItemType = "inapp", Sku = sku, DeveloperPayload = developerPayload, OrderId = "TEST." + (++orderNo),
				Token = "test-token-" + orderNo, AppstoreName = OpenIAB_Android.STORE_GOOGLE, PurchaseTime = DateTime.UtcNow.Ticks,
			};
			p.OriginalJson = "{\"orderId\":\"" + p.OrderId + "\",\"productId\":\"" + (skuMap.TryGetValue(sku, out storeSku) ? storeSku : sku) + "\"}";
			owned.Add(p);
			OpenIABEventManager.RaisePurchaseSucceeded(p);
			return p;
		}

		static void Log(string msg) { if (debugLog) Debug.Log("OpenIAB: " + msg); }
	}
}

/// <summary>Receives the billing answers and raises them as static events (on the main thread, in Update).</summary>
public class OpenIABEventManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static readonly Queue<Action> pending = new Queue<Action>();

	internal static void Post(Action a) {
		if (FindObjectOfType<OpenIABEventManager>() == null) new GameObject("OpenIABEventManager").AddComponent<OpenIABEventManager>();
		pending.Enqueue(a);
	}

	void Awake() { DontDestroyOnLoad(gameObject); }

	void Update() { int n = pending.Count; while (n-- > 0) pending.Dequeue()(); }

	internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void RaiseQueryInventorySucceeded(Inventory i) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(i); }
	internal static void RaisePurchaseSucceeded(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void RaisePurchaseFailed(int code, string msg) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, msg); }
	internal static void RaiseConsumePurchaseSucceeded(Purchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
	internal static void RaiseConsumePurchaseFailed(string e) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(e); }
}
