/*
 * Wraps Unity Purchasing as a scene singleton that acts as the store listener. Initialize passes
 * this object to UnityPurchasing, which later calls OnInitialized; that callback stores the
 * controller and extension provider and publishes the product collection through
 * OnIAPStoreInitialized. Purchases and product lookups are refused until both references are set,
 * and each processed purchase is passed on by product id through OnProductBought. IAPProduct is a
 * separate serializable record of an id, index and product type.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using DraraLix.Social;
using DraraLix.Core;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;

    /// <summary>
    /// Raised once the store is ready, with the full product collection.
    /// </summary>
    public Action<ProductCollection> OnIAPStoreInitialized = null;
    /// <summary>
    /// Receives the id of each purchase the store reports as processed.
    /// </summary>
    public Action<string> OnProductBought = null;

    private ConfigurationBuilder storeBuilder = null;
    private IStoreController storeController = null;
    private IExtensionProvider storeExtensions = null;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// Unsubscribes first so a success initializes only once; on failure it subscribes again to
    /// retry on the next login event.
    /// </summary>
    private void OnSocialLogin(bool success)
    {
        EventContainer.Instance.OnSocialLogin -= OnSocialLogin;
        if (success)
        {
            Initialize();
        }
        else
        {
            EventContainer.Instance.OnSocialLogin += OnSocialLogin;
        }
    }

    private void Initialize()
    {
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			return;
		}

        // Initialization is asynchronous: the store answers through OnInitialized or
        // OnInitializeFailed on this same object.
        UnityPurchasing.Initialize(this, storeBuilder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return storeController != null && storeExtensions != null;
    }

    public void PurchaseProduct(string productId)
    {
        if(!IsInitialized())
        {
            Debug.Log("IAPManager not initalised! Purchased cancelled...");
            return;
        }

        Debug.Log("Trying to buy product with ID: " + productId);
        // WithID yields null for an id the store does not know, which the next check routes to the
        // failure log.
        Product product = storeController.products.WithID(productId);

        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Product available for purchase");
            storeController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("Failed to buy product: " + productId + ", either is not found or is not available for purchase");
        }
    }

    public Product GetProduct(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("IAPManager not initalised! Product lookup cancelled...");
            return null;
        }

        return storeController.products.WithID(productId);
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Only iOS and macOS players take the supported branch; every other platform logs its
        // current value and stops.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;

        if (OnIAPStoreInitialized != null)
        {
            OnIAPStoreInitialized(storeController.products);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError(error);
    }

    /// <summary>
    /// Returning Complete tells Unity Purchasing the transaction is finished, so it is not
    /// delivered again as pending; listeners must grant the item within OnProductBought.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase completed: " + e.purchasedProduct.definition.id);

        if (OnProductBought != null)
            OnProductBought(e.purchasedProduct.definition.id);

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of product " + product.definition.id + " failed with reason: " + reason);
    }
}

/// <summary>
/// Serializable record of one product's id, list index and type; the private setters mean values
/// come only from the constructor or Unity serialization.
/// </summary>
[Serializable]
public class IAPProduct
{
    [SerializeField]
    private string productId;
    [SerializeField]
    private int productIndex;
    [SerializeField]
    private ProductType pType;

    public IAPProduct(string id, int productIndex, ProductType type)
    {
        ProductId = id;
        PType = type;
        ProductIndex = productIndex;
    }

    public string ProductId
    {
        get
        {
            return productId;
        }
        private set
        {
            productId = value;
        }
    }

    public ProductType PType
    {
        get
        {
            return pType;
        }
        private set
        {
            pType = value;
        }
    }

    public int ProductIndex
    {
        get
        {
            return productIndex;
        }
        private set
        {
            productIndex = value;
        }
    }
}
