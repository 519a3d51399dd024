/*
 * Receives StoreManager's purchase results, each with the product concerned.
 */
using UnityEngine.Purchasing;

public interface StoreManagerListener {
    void OnPurchaseSuccessInternal(Product p);
    void OnPurchaseFailedInternal(Product p);
}
