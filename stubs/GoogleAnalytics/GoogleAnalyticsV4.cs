// Stand-in for the Google Analytics V4 plug-in: not the plug-in, a plain replacement that prints what it was asked.
using UnityEngine;

/// <summary>
/// Analytics tracker: each hit is printed to standard output instead of being sent.
/// </summary>
public class GoogleAnalyticsV4
{
    /// <summary>The tracker the scripts log through.</summary>
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogEvent(string i_Category, string i_Action, string i_Label, long i_Value)
    {
        Debug.Log(string.Format("[GoogleAnalytics] Event category: {0} action: {1} label: {2} value: {3}", i_Category, i_Action, i_Label, i_Value));
    }

    public void LogItem(string i_TransactionId, string i_Name, string i_Sku, string i_Category, double i_Price, long i_Quantity)
    {
        Debug.Log(string.Format("[GoogleAnalytics] Item transaction: {0} name: {1} sku: {2} category: {3} price: {4} quantity: {5}",
                                i_TransactionId, i_Name, i_Sku, i_Category, i_Price, i_Quantity));
    }
}
