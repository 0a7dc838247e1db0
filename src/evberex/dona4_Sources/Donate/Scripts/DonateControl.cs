/*
 * Applies store purchases. Start subscribes two handlers to DonateManager's static purchase
 * events. Consumables add coins through GlobalDataSaving on the object named "GameController", and
 * the remove_energy non-consumable writes the UnlimEnergy preference.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class DonateControl : MonoBehaviour
{
    void Start()
    {
        // The handlers exist only from Start onward, so purchase events raised before this object
        // starts are not handled here.
        DonateManager.OnPurchaseConsumable += PurchaseConsumable;
        DonateManager.OnPurchaseNonConsumable += PurchaseNonConsumable;
    }

    private void PurchaseConsumable(PurchaseEventArgs args)
    {
        // Product ids donate_1 to donate_6 map to coinsValues[0] to [5]; any other id adds nothing
        // and is only printed.
        if (args.purchasedProduct.definition.id == "donate_1")
        {
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsValues[0]);
        }
        if (args.purchasedProduct.definition.id == "donate_2")
        {
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsValues[1]);
        }
        if (args.purchasedProduct.definition.id == "donate_3")
        {
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsValues[2]);
        }
        if (args.purchasedProduct.definition.id == "donate_4")
        {
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsValues[3]);
        }
        if (args.purchasedProduct.definition.id == "donate_5")
        {
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsValues[4]);
        }
        if (args.purchasedProduct.definition.id == "donate_6")
        {
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsValues[5]);
        }
        print("You purchase: " + args.purchasedProduct.definition.id);
    }

    private void PurchaseNonConsumable(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.id == "remove_energy")
        {
            // EnergyManager.UpdateBar checks only HasKey, so the stored value itself is never read
            // there.
            PlayerPrefs.SetString("UnlimEnergy", "true");
        }
    }
}
