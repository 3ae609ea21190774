/*
 * Registers each coin pack of gc.PM.ShopCoins as a consumable product and starts Unity IAP; on
 * success it sets isReadyIAP and refreshes the shop buttons. PurchaseItem keeps the caller's
 * callback and the pack index, and the store's success or failure handler passes them back. Only
 * one purchase is tracked at a time, since a new call replaces both. Restore on Apple shows a
 * toast when it succeeds.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

// In-app purchases of the shop's coin packs (PrefsManager.ShopCoins) through Unity IAP; coins are paid only on the store's success.
public class IAPManager : MonoBehaviour, IStoreListener
{
    public bool isReadyIAP;

    GameController gc;
    IStoreController controller;
    IExtensionProvider extensions;
    Action<bool, int, PurchaseEventArgs> callback;
    int item;

    void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < gc.PM.ShopCoins.Length; i++)
        {
            builder.AddProduct(productId(i), ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    // A shop item's product id: the pack's coins under the application id.
    string productId(int idx)
    {
        // For example, with ShopCoins[0] = 1000 the id is the application identifier followed by
        // ".coins_1000".
        return Application.identifier + ".coins_" + gc.PM.ShopCoins[idx];
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
        isReadyIAP = true;
        gc.refreshShopBtn();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP init failed: " + error);
    }

    // The result goes to done(success, idx, purchase).
    public void PurchaseItem(int idx, Action<bool, int, PurchaseEventArgs> done)
    {
        callback = done;
        item = idx;
        controller.InitiatePurchase(productId(idx));
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        callback(true, item, e);
        // Complete tells the store the consumable has been handled.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // A failure passes null in place of the purchase.
        callback(false, item, null);
    }

    public void restorePurchases()
    {
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(success =>
        {
            if (success)
            {
                gc.showToastRestorePurchases();
            }
        });
    }
}
