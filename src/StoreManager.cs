/*
 * Sets up Unity IAP once, on first access to Instance, registering every productIds entry as a
 * consumable, and keeps the store controller that the initialisation callback hands back. Until
 * OnInitialized arrives, IsReady is false, GetProduct gives null and Purchase only logs. A
 * purchase that goes through reaches ProcessPurchase, which tells every registered
 * StoreManagerListener and reports Complete; a failed one goes to the listeners' failure method
 * instead.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// Unity IAP with the game's catalog, one instance made on first use. Results go to the listeners.
/// </summary>
public class StoreManager : IStoreListener {
    /// <summary>
    /// Consumable coin packs; the coins are the number after the first dot.
    /// </summary>
    public static readonly string[] productIds = { "coin.1000", "coin.5000", "coin.12000" };

    static StoreManager __instance;

    IStoreController _controller;
    List<StoreManagerListener> _listeners = new List<StoreManagerListener>();

    public static StoreManager Instance {
        get {
            if (__instance == null) {
                __instance = new StoreManager();
                // Init runs after __instance is set, so a callback that reads Instance during
                // initialisation gets this object instead of making a second one.
                __instance.Init();
            }
            return __instance;
        }
    }

    void Init() {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in productIds) {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void AddListener(StoreManagerListener listener) {
        _listeners.Add(listener);
    }

    public void RemoveListener(StoreManagerListener listener) {
        _listeners.Remove(listener);
    }

    public bool IsReady() {
        return _controller != null;
    }

    public Product GetProduct(string id) {
        // WithID gives null for an id outside the catalog, and IsProductReady treats that as not
        // ready.
        return IsReady() ? _controller.products.WithID(id) : null;
    }

    public bool IsProductReady(string id) {
        Product p = GetProduct(id);
        return p != null && p.availableToPurchase;
    }

    public void Purchase(string productId) {
        if (IsProductReady(productId)) {
            _controller.InitiatePurchase(GetProduct(productId));
        } else {
            Debug.Log("Purchase unavailable " + productId);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        _controller = controller;
        Debug.Log("Store initialized");
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("Store initialize failed " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        Debug.Log("Purchase complete " + e.purchasedProduct.definition.id);
        // A copy, since a listener may remove itself.
        foreach (var listener in _listeners.ToArray()) {
            listener.OnPurchaseSuccessInternal(e.purchasedProduct);
        }
        // Complete tells Unity IAP the consumable is fully handled, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product p, PurchaseFailureReason reason) {
        Debug.Log("Purchase failed " + p.definition.id + " " + reason);
        foreach (var listener in _listeners.ToArray()) {
            listener.OnPurchaseFailedInternal(p);
        }
    }
}
