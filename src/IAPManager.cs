/*
 * Handles in-app purchase outcomes from Unity IAP. Each completed or failed product is logged to
 * the console and analytics, and a completed product is matched by id to a grant: diamonds, the
 * unlock-all flag or the no-ads flag in DataManager. A shared restore flag, set through
 * SetIsRestore, decides whether a completion is reported as a purchase with revenue or as a
 * restore.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPManager : Singleton<IAPManager>
{
    /// <summary>
    /// Starts true, so completions are logged as restores until SetIsRestore(false) is called.
    /// </summary>
    bool m_IsRestore = true;

    /// <summary>
    /// Matched against definition.id in OnPurchaseComplete; they must equal the product ids
    /// configured for the store catalogue.
    /// </summary>
    const string k_150DiamondsId = "150_diamonds";
    const string k_350DiamondsId = "350_diamonds";
    const string k_500DiamondsId = "500_diamonds";
    const string k_750DiamondsId = "750_diamonds";
    const string k_UnlockAllId = "unlock_all";
    const string k_NoAdsId = "no_ads_iap";

    public void OnPurchaseComplete(Product i_Product)
    {
        // A null product is ignored without logging or granting anything.
        if (i_Product != null)
        {
            string a_LogMessage = string.Format("OnPurchaseComplete - IsRestore: {0} Product Id: {1} availableToPruchase: {2} hasReceipt: {3} transactionID: {4} metadata: {5}",
                                  m_IsRestore,
                                  i_Product.definition.storeSpecificId,
                                  i_Product.availableToPurchase,
                                  i_Product.hasReceipt,
                                  i_Product.transactionID,
                                  i_Product.metadata.localizedPrice);
            Debug.LogError(a_LogMessage);

            if (!m_IsRestore)
            {
                // The localized price is converted to double for the revenue item; if conversion
                // throws, the value stays 0 and the item is still logged.
                double a_Value = 0;
                try
                {
                    a_Value = Convert.ToDouble(i_Product.metadata.localizedPrice);
                }
                catch { }

                GoogleAnalyticsV4.instance.LogEvent("iAP", string.Format("Purchase Complete-{0}", i_Product.definition.storeSpecificId), a_LogMessage, 0);
                GoogleAnalyticsV4.instance.LogItem(i_Product.transactionID,i_Product.definition.storeSpecificId,"0","iAP",a_Value,1);
            }
            else
            {
                // Restores log an event only, with no revenue item.
                GoogleAnalyticsV4.instance.LogEvent("iAP", string.Format("Restore Complete-{0}", i_Product.definition.storeSpecificId), a_LogMessage, 0);
            }

            // Dispatch uses definition.id while the logs use storeSpecificId; an unknown id grants
            // nothing and is only logged.
            switch (i_Product.definition.id)
            {
                // Diamond packs add their amount on every call, whatever m_IsRestore holds.
                case k_150DiamondsId:
                    {
                        onPurchased150Diamonds(i_Product);
                    }
                    break;

                case k_350DiamondsId:
                    {
                        onPurchased350Diamonds(i_Product);
                    }
                    break;

                case k_500DiamondsId:
                    {
                        onPurchased500Diamonds(i_Product);
                    }
                    break;

                case k_750DiamondsId:
                    {
                        onPurchased750Diamonds(i_Product);
                    }
                    break;
                case k_UnlockAllId:
                    {
                        onPurchasedUnlockAll(i_Product);
                    }
                    break;
                case k_NoAdsId:
                    {
                        onPurchasedNoAds(i_Product);
                    }
                    break;
                default:
                    {
                        Debug.LogError(string.Format("Unrecognized productId \"{0}\"", i_Product.definition.id));
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Failures are only logged; nothing in DataManager changes, and a null product is ignored.
    /// </summary>
    public void OnPurchaseFailed(Product i_Product, PurchaseFailureReason i_Reason)
    {
        if (i_Product != null)
        {
            string a_LogMessage = string.Format("OnPurchaseFailed - IsRestore: {0}, Reason: {1}, Product Id: {2} availableToPruchase: {3} hasReceipt: {4} transactionID: {5} metadata: {6}",
                                                m_IsRestore,
                                                i_Reason.ToString(),
                                                i_Product.definition.storeSpecificId,
                                                i_Product.availableToPurchase,
                                                i_Product.hasReceipt,
                                                i_Product.transactionID,
                                                i_Product.metadata.localizedPrice);
            Debug.LogError(a_LogMessage);

            GoogleAnalyticsV4.instance.LogEvent("iAP", "Purchase Failed", a_LogMessage, 0);
        }
    }

    void onPurchased150Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchase150Diamonds");
        Singleton<DataManager>.Instance.AddDiamonds(150, false, true);
    }

    void onPurchased350Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchase350Diamonds");
        Singleton<DataManager>.Instance.AddDiamonds(350, false, true);
    }

    void onPurchased500Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchased500Diamonds");
        Singleton<DataManager>.Instance.AddDiamonds(500, false, true);
    }

    void onPurchased750Diamonds(Product i_Product)
    {
        Debug.LogError("onPurchase750Diamonds");
        Singleton<DataManager>.Instance.AddDiamonds(750, false, true);
    }

    void onPurchasedUnlockAll(Product i_Product)
    {
        // Checking first means a repeated or restored unlock leaves the flag as it is and only
        // logs that it was already owned.
        if (!Singleton<DataManager>.Instance.IsAllUnlocked)
        {
            Singleton<DataManager>.Instance.IsAllUnlocked = true;
            Debug.LogError("Purchased UnlockAll");
        }
        else
        {
            Debug.LogError("Already Purchased UnlockAll");
        }
    }

    void onPurchasedNoAds(Product i_Product)
    {
        if (!Singleton<DataManager>.Instance.IsNoAds)
        {
            Singleton<DataManager>.Instance.IsNoAds = true;
            Debug.LogError("Purchased NoAds");
        }
        else
        {
            Debug.LogError("Already Purchased NoAds");
        }
    }

    /// <summary>
    /// The value stays in effect for all later callbacks until it is changed again.
    /// </summary>
    public void SetIsRestore(bool i_Value)
    {
        m_IsRestore = i_Value;
    }
}
