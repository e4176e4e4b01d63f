// Stand-in for Unity IAP's UnityEngine.Purchasing.IAPButton: not the service, a plain replacement so the scripts run on .NET.
// A click on the Button of the same object buys productId from the stand-in store (which answers unpaid).
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        private void Start()
        {
            Button l_Button = GetComponent<Button>();
            if (l_Button != null)
            {
                l_Button.onClick.AddListener(Purchase);
            }
        }

        /// <summary>
        /// Buys productId: onPurchaseComplete when paid, else onPurchaseFailed with PaymentDeclined.
        /// </summary>
        public void Purchase()
        {
            Product l_Product = new Product(productId);
            if (StoreStandIn.Purchase(l_Product))
            {
                onPurchaseComplete.Invoke(l_Product);
            }
            else
            {
                onPurchaseFailed.Invoke(l_Product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
