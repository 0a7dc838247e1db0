/*
 * Connects the lobby to Unity IAP: it registers six consumable products donate_1 to donate_6 and
 * one non-consumable remove_energy, and routes each completed purchase to one of two static events
 * by product type. BuyProduct works only after OnInitialized has stored the store controller;
 * before that, or if initialization fails, it logs an error and returns.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;


public class DonateManager : MonoBehaviour, IStoreListener
{
    public static event Action<PurchaseEventArgs> OnPurchaseConsumable;
    public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;

    private IStoreController storeController;

    void Awake()
    {
        //A new lobby: the handlers of the one before are gone
        OnPurchaseConsumable = null;
        OnPurchaseNonConsumable = null;

        ConfigurationBuilder builder = new ConfigurationBuilder();
        for (int i = 1; i <= 6; i++)
        {
            builder.AddProduct("donate_" + i, ProductType.Consumable);
        }
        builder.AddProduct("remove_energy", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(string productId)
    {
        if (storeController == null)
        {
            Debug.LogError("The store is not initialized");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller)
    {
        storeController = controller;
        print("Store initialized");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.type == ProductType.Consumable)
        {
            OnPurchaseConsumable?.Invoke(args);
        }
        else
        {
            OnPurchaseNonConsumable?.Invoke(args);
        }
        // The purchase is reported as complete at once, whether or not any handler listens to the
        // event.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.LogError("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
