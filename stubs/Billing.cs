// Stand-in for the app store's billing: no purchase is paid here. Only a test's own call to
// PayNextPurchase makes the next purchase go through.
using UnityEngine;

public static class StoreBilling
{
    static bool payNext;

    public static void PayNextPurchase() { payNext = true; }

    public static bool Purchase(string productId, double price)
    {
        bool paid = payNext;
        payNext = false;
        Debug.Log("Billing: " + productId + (paid ? " paid" : " not paid"));
        return paid;
    }
}
