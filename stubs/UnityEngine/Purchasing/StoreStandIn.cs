// Stand-in store: not part of Unity IAP. It answers every purchase UNPAID (PaymentDeclined). Only a test's own call,
// ApproveNextPurchaseForTest (internal, visible to the test project alone), makes the next single purchase answer paid;
// no setting, start option or typed command can.
namespace UnityEngine.Purchasing
{
    public static class StoreStandIn
    {
        private static bool s_ApproveNext;

        static StoreStandIn()
        {
            Engine.ResetStandIns += () => s_ApproveNext = false;
        }

        /// <summary>
        /// For tests only: the next purchase (one) is paid.
        /// </summary>
        internal static void ApproveNextPurchaseForTest()
        {
            s_ApproveNext = true;
        }

        /// <summary>
        /// Asks the store for i_Product: true when paid (a receipt is attached), false when declined.
        /// </summary>
        internal static bool Purchase(Product i_Product)
        {
            bool l_Paid = s_ApproveNext;
            s_ApproveNext = false;
            if (l_Paid)
            {
                i_Product.transactionID = System.Guid.NewGuid().ToString("N");
            }

            Debug.Log(string.Format("Store: purchase of {0} {1}", i_Product.definition.id, l_Paid ? "paid" : "declined (unpaid)"));
            return l_Paid;
        }
    }
}
