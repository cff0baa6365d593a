// Stand-in for Unity IAP's codeless purchase button (UnityEngine.Purchasing.IAPButton): a click on
// the Button beside it asks the stand-in store for productId and passes the answer to its events.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            // A missing Button throws here; Unity's IAPButton skips the listener.
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
        }

        public void PurchaseProduct()
        {
            StandInStore.Purchase(productId, p => onPurchaseComplete.Invoke(p), (p, r) => onPurchaseFailed.Invoke(p, r));
        }
    }
}
