/*
 * Wraps Unity IAP behind a lazily created singleton that is also the store listener. initialize
 * registers five products, each with the same ID for the Apple and Google Play stores, and Unity
 * then calls OnInitialized, whose controller and extensions purchase, restore and
 * getProductLocalizedPrice need. A purchase sets an in-progress flag until ProcessPurchase or
 * OnPurchaseFailed clears it and reports to onPurchaseEvent; restore works through the Apple
 * extension and reports to onPurchasesRestoredEvent. Successful purchases are also sent to
 * AnalyticsDecorator, with the receipt payload parsed as Google Play JSON.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace galveLix
{
    public class StoreKitDecorator : IStoreListener {

        const string googlePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        private static StoreKitDecorator _instance = null;
        private IStoreController _controller;
        private IExtensionProvider _extensions;
        /// <summary>
        /// Passed back unchanged to onPurchaseEvent when the purchase succeeds; a failure reports 0
        /// instead.
        /// </summary>
        private int _amount;
        /// <summary>
        /// Guards purchase against a second call until the store answers.
        /// </summary>
        private bool _purchaseInProgress;
        private bool _restoreInProgress;
        /// <summary>
        /// Receives success, the product definition id and the remembered amount; failures send
        /// false, null and 0.
        /// </summary>
        public System.Action<bool, string, int> onPurchaseEvent;
        public System.Action<bool> onPurchasesRestoredEvent;

        //--------------------------------------
        // ctor
        //--------------------------------------
        private StoreKitDecorator() {
        }

        //--------------------------------------
        // getters/setters
        //--------------------------------------

        public static StoreKitDecorator instance {
            get {
                if (_instance == null) {
                    _instance = new StoreKitDecorator();
                }
                return _instance;
            }
        }

        public bool isInitialized {
            // True once OnInitialized has stored the controller; stays false after
            // OnInitializeFailed.
            get { return _controller != null; }
        }

        public bool isPurchaseInProgress {
            get { return _purchaseInProgress; }
        }

        public bool isRestoreInProgress {
            get { return _restoreInProgress; }
        }

        //--------------------------------------
        // public methods
        //--------------------------------------

        public string getProductLocalizedPrice(string productIdentifier) {
            Console.trace("getProductLocalizedPrice(): " + productIdentifier);
            // Needs a finished initialization, since _controller is null before OnInitialized.
            Product p = _controller.products.WithID(productIdentifier);
            return p.metadata.localizedPriceString;
        }

        public void initialize() {
            Console.trace("StoreKitDecorator::initialize()");
            //https://unity3d.com/learn/tutorials/topics/analytics/integrating-unity-iap?playlist=17141
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(googlePlayPublicKey);
            // Four consumable bead packs and one non-consumable ad removal; the first argument is
            // the id that purchase and getProductLocalizedPrice take.
            builder.AddProduct("BeadPack_1", ProductType.Consumable, new IDs {
                {"com.mibevo.blockyracing.jewel1", AppleAppStore.Name},
                {"com.mibevo.blockyracing.jewel1", GooglePlay.Name}
            });
            builder.AddProduct("BeadPack_2", ProductType.Consumable, new IDs {
                {"com.mibevo.blockyracing.jewel2", AppleAppStore.Name},
                {"com.mibevo.blockyracing.jewel2", GooglePlay.Name}
            });
            builder.AddProduct("BeadPack_3", ProductType.Consumable, new IDs {
                {"com.mibevo.blockyracing.jewel3", AppleAppStore.Name},
                {"com.mibevo.blockyracing.jewel3", GooglePlay.Name}
            });
            builder.AddProduct("BeadPack_4", ProductType.Consumable, new IDs {
                {"com.mibevo.blockyracing.jewel4", AppleAppStore.Name},
                {"com.mibevo.blockyracing.jewel4", GooglePlay.Name}
            });
            builder.AddProduct("RemoveAds", ProductType.NonConsumable, new IDs {
                {"com.mibevo.blockyracing.noads", AppleAppStore.Name},
                {"com.mibevo.blockyracing.noads", GooglePlay.Name}
            });
            // Initialization is asynchronous: the result arrives in OnInitialized or
            // OnInitializeFailed on this instance.
            UnityPurchasing.Initialize(this, builder);
        }

        public void purchase(string productIdentifier, int amount = 0) {
            Console.trace("purchase(): productIdentifier=" + productIdentifier);
            // A call made while another purchase is pending is dropped silently, with no event.
            if (_purchaseInProgress) {
                return;
            }
            _purchaseInProgress = true;
            // The amount is remembered here because ProcessPurchase reports only the product; it
            // defaults to 0.
            _amount = amount;
            _controller.InitiatePurchase(productIdentifier);
        }

        public void restore() {
            Console.trace("restore()");
            // Cleared again in OnTransactionsRestored once the Apple extension answers.
            _restoreInProgress = true;
            _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
        }

        //--------------------------------------
        // PRIVATE METHODS
        //--------------------------------------

        private void OnDeferred(Product item) {
            Console.trace("OnDeferred: " + item.definition.id);
        }

        //--------------------------------------
        // IStoreListener IMPLEMENTATION
        //--------------------------------------

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            Console.trace("StoreKitDecorator::OnInitialized(): " + controller + ", " + extensions);
            this._controller = controller;
            this._extensions = extensions;
            // Deferred purchases are only logged by OnDeferred; no event is raised and the
            // in-progress flag stays set.
            _extensions.GetExtension<IAppleExtensions>().RegisterPurchaseDeferredListener(OnDeferred);
            Console.trace("Available items Count " + controller.products.all.Length);
            Console.trace("Available items: " + controller.products.all.Length);
            // Logs title, currency code, numeric price and formatted price of each purchasable
            // product, joined with "-".
            foreach (var item in controller.products.all) {
                if (item.availableToPurchase) {
                    Console.trace(string.Join("-",
                        new string[] {
                       item.metadata.localizedTitle,
                       item.metadata.isoCurrencyCode,
                       item.metadata.localizedPrice.ToString(),
                       item.metadata.localizedPriceString
                   }));
                }
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error) {
            // Only logged; the controller stays null, so isInitialized stays false.
            Console.error("StoreKitDecorator::OnInitializeFailed(): " + error);
        }

        void OnTransactionsRestored(bool success) {
            Console.warning("Transactions restored.");
            if (onPurchasesRestoredEvent != null) {
                // Listeners always receive true here, and the restore flag is cleared afterwards.
                onPurchasesRestoredEvent(true);
            }
            _restoreInProgress = false;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
            Console.trace("StoreKitDecorator::ProcessPurchase(): " + e);
            var purchasedProduct = e.purchasedProduct;
            Console.trace("purchasedProduct: " + purchasedProduct);
            Console.trace("Purchase id: " + purchasedProduct.definition.id);
            // The receipt is a JSON object whose Store, TransactionID and Payload fields are read
            // by name.
            var purchasedProductReceipt = PurchaseReceipt.createFromJSON(purchasedProduct.receipt);
            Console.trace("purchasedProductReceipt.Store: " + purchasedProductReceipt.Store);
            Console.trace("purchasedProductReceipt.TransactionID: " + purchasedProductReceipt.TransactionID);
            // Cleared before the listener runs, so a handler can start another purchase at once.
            _purchaseInProgress = false;
            // A throwing handler is caught and reported to analytics, so processing still reaches
            // the Complete result.
            try {
                if (onPurchaseEvent != null) {
                    onPurchaseEvent(true, purchasedProduct.definition.id, _amount);
                }
            }
            catch (System.Exception error) {
                AnalyticsDecorator.instance.error("onPurchaseEvent: " + error.Source);
            }
            try {
                // Payload is parsed again as a Google Play json and signature pair; if parsing or
                // the analytics call throws, the catch below reports the raw payload as an error
                // instead.
                GooglePayload googlePayload = GooglePayload.createFromJSON(purchasedProductReceipt.Payload);
                AnalyticsDecorator.instance.transactionGooglePlay(purchasedProduct.definition.id, purchasedProduct.metadata.localizedPrice, purchasedProduct.metadata.isoCurrencyCode, googlePayload.json, googlePayload.signature);
            }
            catch (System.Exception) {
                //iOS
                AnalyticsDecorator.instance.error("onReceiptEvent: " + purchasedProductReceipt.Payload);
            }
            Console.trace("return PurchaseProcessingResult.Complete");
            // Complete tells Unity IAP the purchase is finished, so it is not delivered again;
            // this happens even when the handlers threw.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
            Console.error("StoreKitDecorator::OnPurchaseFailed(): " + i + ", " + p);
            // Clears the guard so purchase can be called again after a cancel or failure.
            _purchaseInProgress = false;
            if (onPurchaseEvent != null) {
                onPurchaseEvent(false, null, 0);
            }
        }
    }

    /// <summary>
    /// JsonUtility fills these public fields by matching JSON keys to field names; keys absent from
    /// the text leave the field null.
    /// </summary>
    [System.Serializable]
	class PurchaseReceipt {
        //JsonUtility: The top level element in the JSON data must be an object. 
        //So while it's possible to deserialize an array of objects directly, 
        //you must first wrap it in an object if you are using the JsonUtility method.
        //http://docs.unity3d.com/530/Documentation/ScriptReference/JsonUtility.html
        public string Store;
        public string TransactionID;
        public string Payload;

        public static PurchaseReceipt createFromJSON(string jsonString) {
            return JsonUtility.FromJson<PurchaseReceipt>(jsonString);
        }
    }

    /// <summary>
    /// Shape of the Google Play receipt payload, read with JsonUtility the same way as
    /// PurchaseReceipt.
    /// </summary>
    [System.Serializable]
    class GooglePayload {
        public string json;
        public string signature;

        public static GooglePayload createFromJSON(string jsonString) {
            return JsonUtility.FromJson<GooglePayload>(jsonString);
        }
    }
}
