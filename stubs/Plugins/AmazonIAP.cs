// Stand-in for one app store's in-app purchase plugin, which is not rebuilt here: requests are
// logged and a purchase is never paid (no store answers, so no callback ever comes).
using System;
using UnityEngine;

public static class AmazonIAP
{
    public static void initiateItemDataRequest(string[] skus)
    {
        Debug.Log("store: item data asked for " + string.Join(", ", skus ?? new string[0]));
    }

    public static void initiatePurchaseRequest(string sku)
    {
        Debug.Log("store: purchase asked for " + sku + ", not paid");
    }

    public static void initiateGetUserIdRequest()
    {
        Debug.Log("store: user id asked");
    }
}
