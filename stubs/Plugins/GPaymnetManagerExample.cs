// Stand-in for the other app store's payment plugin, which is not rebuilt here: requests are
// logged and a purchase is never paid (no store answers, so no callback ever comes).
using System;
using UnityEngine;

public static class GPaymnetManagerExample
{
    public static void init()
    {
        Debug.Log("billing: init");
    }

    public static void purchase(string sku)
    {
        Debug.Log("billing: purchase asked for " + sku + ", not paid");
    }
}
