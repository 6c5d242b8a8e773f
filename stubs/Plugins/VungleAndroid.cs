// Stand-in for the video-ad service plugin, which is not rebuilt here: requests are logged and no
// ad is ever shown.
using System;
using UnityEngine;

public static class VungleAndroid
{
    public static void init(string appId)
    {
        Debug.Log("ads: init " + appId);
    }

    public static void playModalAd(bool incentivized)
    {
        Debug.Log("ads: ad asked" + (incentivized ? " (with reward)" : "") + ", none shown");
    }

    public static void onResume()
    {
        Debug.Log("ads: resume");
    }
}
