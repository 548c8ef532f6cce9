/*
 * Wraps Unity IAP in a lazily built singleton whose constructor registers each coinsPacks id as a
 * consumable product and starts store initialization. Until OnInitialized stores the controller,
 * prices read as empty strings and purchases report purchaseFailed at once. A processed purchase
 * is mapped back to its index in coinsPacks and passed to purchaseSucceed. That is the same index
 * callers give to the price and buy methods.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's store wrapper: one consumable product per coins pack, indexed as the energy shop's packs.
/// </summary>
public class Purchaser : IStoreListener
{
    private static Purchaser _Instance;

    public static Purchaser Instance
    {
        get
        {
            return _Instance ?? (_Instance = new Purchaser());
        }
    }

    public static string[] coinsPacks = { "energy_pack_1", "energy_pack_2", "energy_pack_3" };

    /// <summary>
    /// Both callbacks start as empty actions, so they can be invoked before anyone assigns them.
    /// </summary>
    public Action<int> purchaseSucceed = (pack) => { };
    public Action purchaseFailed = () => { };

    private IStoreController storeController;

    private Purchaser()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var id in coinsPacks)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public string GetCoinsPackPrice(int pack)
    {
        if (storeController == null)
            return string.Empty;

        return storeController.products.WithID(coinsPacks[pack]).metadata.localizedPriceString;
    }

    public void BuyConsumableCoinsPack(int pack)
    {
        if (storeController == null)
        {
            purchaseFailed();
            return;
        }

        storeController.InitiatePurchase(coinsPacks[pack]);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchasing failed to initialize: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // An id not in coinsPacks gives -1 and is completed without any callback.
        int pack = Array.IndexOf(coinsPacks, args.purchasedProduct.definition.id);
        if (pack >= 0)
        {
            purchaseSucceed(pack);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        purchaseFailed();
    }
}
