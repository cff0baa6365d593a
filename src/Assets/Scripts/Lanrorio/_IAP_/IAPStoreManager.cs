/*
 * Implements Unity Purchasing's custom store interface IStore; Initialize keeps the callback the
 * purchasing system supplies, through which a store reports products and purchase results back.
 */
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing;

public class IAPStoreManager : IStore
{
    private IStoreCallback storeCallback = null;

    public void Initialize(IStoreCallback callback)
    {
        storeCallback = callback;
    }

    public void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products)
    {

    }

    public void Purchase(ProductDefinition product, string developerPayload)
    {

    }

    public void FinishTransaction(ProductDefinition product, string transactionId)
    {

    }
}
