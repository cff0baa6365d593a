// Stand-in for Unity IAP's store-extension interfaces (UnityEngine.Purchasing.Extension) and its
// receipt-validation namespace (UnityEngine.Purchasing.Security), as far as the game uses them.
using System.Collections.ObjectModel;

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>Only held by the game's custom store; nothing is called on it.</summary>
    public interface IStoreCallback { }

    public interface IStore
    {
        void Initialize(IStoreCallback callback);
        void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products);
        void Purchase(ProductDefinition product, string developerPayload);
        void FinishTransaction(ProductDefinition product, string transactionId);
    }
}

// The game imports this namespace but uses nothing from it; an internal type makes it importable.
namespace UnityEngine.Purchasing.Security
{
    internal static class SecurityNamespace { }
}
