using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Persistent IAP singleton; forwards the outcome of a single purchase or restore to the last
/// callback supplied.
/// </summary>
public class IapManager : MonoBehaviour, IStoreListener
{
    public static IapManager instance;

    IStoreController storeController;
    IExtensionProvider storeProvider;
    System.Action<bool, string, string> callback;

    /// <summary>
    /// Runs in Start rather than Awake; a duplicate instance is destroyed and never initializes
    /// purchasing.
    /// </summary>
    void Start() //(spostato da awake)
    {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);

            // If we haven't set up the Unity Purchasing reference
            InitializePurchasing();
        } else {
            Destroy(this.gameObject);
        }
    }

    void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized()) {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        foreach (string productId in Data.ProductsNonConsumable) {
            // The same identifiers are also added as NonConsumable in the next loop, so each
            // product is registered twice with different types.
            builder.AddProduct(Data.ProductPrefix + productId, ProductType.Consumable);
        }

        foreach (string productId in Data.ProductsNonConsumable) {
            builder.AddProduct(Data.ProductPrefix + productId, ProductType.NonConsumable);
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return storeController != null && storeProvider != null;
    }

    public void BuyProduct(string productId, System.Action<bool, string, string> callback)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized()) {
            // ... look up the Product reference with the general product identifier and the Purchasing
            // system's products collection.
            Product product = storeController.products.WithID(Data.ProductPrefix + productId);

            // If the look up found a product for this device's store and that product is ready to be sold ...
            if (product != null && product.availableToPurchase) {
                // Only one callback is held, so a new purchase replaces the callback of a pending
                // one.
                this.callback = callback;
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed
                // asynchronously.
                storeController.InitiatePurchase(product);
            } else { // Otherwise ...
                // ... report the product look-up failure situation
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        } else { // Otherwise ...
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases(System.Action<bool, string, string> callback)
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ...
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");
            // The callback is invoked from ProcessPurchase for each restored product; if there is
            // nothing to restore, it is never called.
            this.callback = callback;

            // Fetch the Apple store-specific subsystem.
            var apple = storeProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        storeController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        storeProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        //notify callback
        if (callback != null) {
            // The callback receives the product id with Data.ProductPrefix removed, the same form
            // callers pass to BuyProduct.
            callback(true, args.purchasedProduct.definition.id.Replace(Data.ProductPrefix, string.Empty), string.Empty);
            // Cleared after one use, so when several restored products arrive, only the first
            // reaches the caller.
            callback = null;
        }

        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        // Completing at once tells the store the purchase has been delivered, so it is not sent
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        //notify callback
        if (callback != null) {
            callback(false, product.definition.id.Replace(Data.ProductPrefix, string.Empty), failureReason.ToString());
            callback = null;
        }

        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
