/*
 * Energy shop: each slot shows its pack amount and the store price. Purchases go through
 * Purchaser, whose success callback adds amounts[pack] energy. Start assigns the callbacks,
 * replacing any others set earlier.
 */
using UnityEngine;
using TMPro;

public class SceneShopEnergy : MonoBehaviour
{
    public int[] amounts;
    public TextMeshProUGUI[] amountLabels;
    public TextMeshProUGUI[] pricesLabels;

    void Start()
    {
        Purchaser.Instance.purchaseSucceed = PurchaseSuccess;
        Purchaser.Instance.purchaseFailed = PurchaseFailed;
    }

    void OnEnable()
    {
        // amounts and pricesLabels are indexed alongside amountLabels, so they must be at least as
        // long.
        for(int i = 0; i < amountLabels.Length; i++)
        {
            amountLabels[i].text = "+" + amounts[i].ToString();
            pricesLabels[i].text = Purchaser.Instance.GetCoinsPackPrice(i);
        }
    }

    public void BuyPack(int pack)
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        Purchaser.Instance.BuyConsumableCoinsPack(pack);
    }

    public void PurchaseSuccess(int pack)
    {
        // Example: amounts {100, 500} and pack 1 adds 500 energy.
        Main.user.AddEnergy(amounts[pack]);
    }

    public void PurchaseFailed()
    {
    }

    public void Back()
    {
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        SceneChanger.Instance.ChangeBack();
    }
}
