// Stand-in for Unity IAP's product types (UnityEngine.Purchasing): not the service, a plain replacement so the scripts run on .NET.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string i_Id, string i_StoreSpecificId)
        {
            id = i_Id;
            storeSpecificId = i_StoreSpecificId;
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }
    }

    /// <summary>
    /// Store listing of a product. The stand-in store lists no prices: 0 and "".
    /// </summary>
    public class ProductMetadata
    {
        internal ProductMetadata(decimal i_Price)
        {
            localizedPrice = i_Price;
        }

        public decimal localizedPrice { get; private set; }
    }

    /// <summary>
    /// A product of the store; only the store stand-in makes them.
    /// </summary>
    public class Product
    {
        internal Product(string i_Id)
        {
            definition = new ProductDefinition(i_Id, i_Id);
            metadata = new ProductMetadata(0m);
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        public bool hasReceipt
        {
            get { return transactionID != null; }
        }

        public string transactionID { get; internal set; }
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}
