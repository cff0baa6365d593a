/*
 * Handles purchase results for the currency shop: a completed product is mapped by its id to an
 * amount of cubes credited to the wallet as bought currency, the sale is reported to analytics and
 * ad tracking, and the UI steps back.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPCurrencyHandler : MonoBehaviour
{
    public void OnPurchaseComplete(Product product)
    {
        if (product != null)
        {
            // Each known id credits a fixed amount, e.g. "500gcubes" adds 500; an unlisted id
            // credits nothing but still falls through to the reporting below.
            switch (product.definition.id)
            {
                case "200gcubes":
                    Debug.Log("Bought 200 currency!");
                    SlippyWallet.Instance.AddCubes(CurrencyType.Bought, 200);
                    break;
                case "500gcubes":
                    Debug.Log("Bought 500 currency!");
                    SlippyWallet.Instance.AddCubes(CurrencyType.Bought, 500);
                    break;
                case "1200gcubes":
                    Debug.Log("Bought 1200 currency!");
                    SlippyWallet.Instance.AddCubes(CurrencyType.Bought, 1200);
                    break;
                case "3500":
                    Debug.Log("Bought 3500 currency!");
                    SlippyWallet.Instance.AddCubes(CurrencyType.Bought, 3500);
                    break;
                case "8000":
                    Debug.Log("Bought 8000 currency!");
                    SlippyWallet.Instance.AddCubes(CurrencyType.Bought, 8000);
                    break;
            }

            GameAnalyticsController.Instance.LogTransaction(product.metadata.isoCurrencyCode, product.metadata.localizedPrice, "Currency", product.definition.id, "CurrencyShop");
            AppodealController.Instance.IapTracker.TrackIAP((double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
        }

        // Runs even when product is null, so the shop screen is left either way.
        UIController.Instance.GoBack();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failReason)
    {
        Debug.Log("Purchase failed with reason:" + failReason);
    }
}
