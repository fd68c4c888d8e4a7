// PLStore.cs

using UnityEngine;
using OnePF;
using System.Collections.Generic;

namespace Selberix
{
    /// <summary>
    /// Wraps OpenIAB billing in callback-style calls. Each request stores its callback in one
    /// field, and the matching OpenIABEventManager event later invokes it with a success flag. Each
    /// kind of request has a single field, so a second request of that kind made before the first
    /// answers replaces the first callback.
    /// </summary>
    public class PLStore
    {
        ////// 본인의 스토어 특정 정보를 넣어 준다. ////////


        // Google Play에서 Android 응용 프로그램의 개발자 라이센스 공개 키를 얻습니다.
        private const string googlePublicKey = // 구글 발행 키 문자열
            "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        // 맵의 편의를 위해, 상점 별 기본 SKU를 설정합니다.
        private const string ios_storeSKU = "test_item_01";
        private const string android_storeSKU = "test_item_01";


        // 내부에서 필요한 변수 선언
        private System.Action<bool, string> initCallback;
        private System.Action<bool, Inventory> queryInventoryCallback;
        /// <summary>
        /// Shared by purchaseItem and purchaseSubscription, so whichever of the two ran last
        /// receives the purchase result.
        /// </summary>
        private System.Action<bool, Purchase> purchaseCallback;
        private System.Action<bool, Purchase> consumeCallback;

        public string testProductSKU = "testSKU";
        public PLStore()
        {
        }

        public void init(System.Action<bool, string> callback)
        {
            initCallback = callback;

            // Makes sure an OpenIABEventManager object exists in the scene, because the result
            // events subscribed below are raised through that class.
            if (OpenIABEventManager.FindObjectOfType<OpenIABEventManager>() == null)
            {
                GameObject obj = new GameObject("OpenIABEventManager");
                obj.AddComponent<OpenIABEventManager>();
            }

            OpenIAB.enableDebugLogging(true);

            var options = new Options();
            // Store discovery may take up to 10000 ms, that is, 10 seconds.
            options.discoveryTimeoutMs = 10000;
            options.checkInventory = false;
            // With VERIFY_ONLY_KNOWN, purchases are verified only for stores listed in storeKeys,
            // which here holds only Google Play with googlePublicKey.
            options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
            options.storeKeys = new Dictionary<string, string>
			{
				{OpenIAB_Android.STORE_GOOGLE, googlePublicKey}
			};
            // Prefers the store that installed the app; otherwise it picks the best fitting store
            // that is available.
            options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

            Debug.Log("open iab init");
            OpenIAB.init(options);
            
            Debug.Log("open iab init 11111");
            // The handlers added here route every later result event to the stored callbacks. The
            // billing check answer goes to initCallback.
            addEvent();

        }

        /// <summary>
        /// Maps each product id to the same id in the Google store; for example, "gem_10" stays
        /// "gem_10" there. An empty list maps nothing.
        /// </summary>
        public void AddMapSku(List<string> ProductList)
        {
            string storeName = null;
            storeName = OpenIAB_Android.STORE_GOOGLE;
            

            for (int i = 0; i < ProductList.Count; ++i)
            {
                OpenIAB.mapSku(ProductList[i], storeName, ProductList[i]);
            }
        }

        private void addEvent()
        {
            OpenIABEventManager.billingSupportedEvent += BillingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += BillingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += PurchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
        }

        public void removeEvent()
        {
        }

        public void purchaseSubscription(string sku, string payload, System.Action<bool, Purchase> callback)
        {
            this.purchaseCallback = callback;

            // The result arrives later through PurchaseSucceededEvent or PurchaseFailedEvent, not
            // as a return value.
            OpenIAB.purchaseSubscription(sku, payload);
        }


        public void purchaseItem(string sku, string payload, System.Action<bool, Purchase> callback)
        {
            this.purchaseCallback = callback;

            OpenIAB.purchaseProduct(sku, payload);
        }

        public void queryInventory(System.Action<bool, Inventory> callback)
        {
            this.queryInventoryCallback = callback;

            OpenIAB.queryInventory();
        }

        /// <summary>
        /// Works like the parameterless query but is limited to the given SKUs. Both overloads
        /// share queryInventoryCallback.
        /// </summary>
        public void queryInventory(string[] skus, System.Action<bool, Inventory> callback)
        {
            this.queryInventoryCallback = callback;

            OpenIAB.queryInventory(skus);
        }

        public void consumeProduct(Purchase purchase, System.Action<bool, Purchase> callback)
        {
            this.consumeCallback = callback;

            // The result of consuming goes to consumeCallback through
            // ConsumePurchaseSucceededEvent or ConsumePurchaseFailedEvent.
            OpenIAB.consumeProduct(purchase);
        }

        void BillingSupportedEvent()
        {
            Debug.Log("billingSupportedEvent");
            
            if (initCallback != null)
            {
                // Success passes string.Empty as the message, while the failure handler below
                // passes the store's error text.
                initCallback(true, string.Empty);
            }
        }

        void BillingNotSupportedEvent(string error)
        {
            Debug.Log("billingNotSupportedEvent: " + error);

            if (initCallback != null)
            {
                initCallback(false, error);
            }
        }

        void QueryInventorySucceededEvent(Inventory inventory)
        {
            Debug.Log("queryInventorySucceededEvent: " + inventory);

            if (queryInventoryCallback != null)
            {
                queryInventoryCallback(true, inventory);
            }
        }

        void QueryInventoryFailedEvent(string error)
        {
            Debug.Log("queryInventoryFailedEvent: " + error);

            if (queryInventoryCallback != null)
            {
                // Only the log keeps the error text. The callback receives false and a null
                // inventory.
                queryInventoryCallback(false, null);
            }
        }

        void PurchaseSucceededEvent(Purchase purchase)
        {
            Debug.Log("purchaseSucceededEvent: " + purchase);

            if (purchaseCallback != null)
            {
                purchaseCallback(true, purchase);
            }
        }

        void PurchaseFailedEvent(int errorCode, string errorMessage)
        {
            Debug.Log("purchaseFailedEvent: " + errorMessage);

            if (purchaseCallback != null)
            {
                // The error code and message are only logged. The callback receives false with a
                // null purchase.
                purchaseCallback(false, null);
            }
        }

        void ConsumePurchaseSucceededEvent(Purchase purchase)
        {
            Debug.Log("consumePurchaseSucceededEvent: " + purchase);

            if (consumeCallback != null)
            {
                consumeCallback(true, purchase);
            }
        }

        void ConsumePurchaseFailedEvent(string error)
        {
            Debug.Log("consumePurchaseFailedEvent: " + error);

            if (consumeCallback != null)
            {
                consumeCallback(false, null);
            }
        }
    }
}
