/*
 * Switches a shop button between an apply label and a price label. ShowMoney shows 0 for entry 0
 * while no skin is unlocked. Otherwise it shows the box price for entry 0 and the skin price for
 * the rest, matching the charges in PhysicalShopObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DraraLix.Core;

public class ShopApplyBuyButton : MonoBehaviour
{
    [SerializeField] private GameObject applyObj;
    [SerializeField] private Text moneyField;

    public void ShowApply()
    {
        moneyField.gameObject.SetActive(false);
        applyObj.SetActive(true);
    }

    public void ShowMoney(int id)
    {
        applyObj.SetActive(false);

        if (id == 0 && !SkinManager.Instance.AnySkinsUnlocked())
        {
            moneyField.text = "0";
        }
        else
        {
            moneyField.text = id == 0 ? SkinManager.Instance.SkinPriceBox.ToString() : SkinManager.Instance.SkinPrice.ToString();
        }

        moneyField.gameObject.SetActive(true);
    }
}
