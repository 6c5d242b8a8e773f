// Stand-in for the social-network plugin, which is not rebuilt here: nobody is signed in, so the
// user id is empty, and a feed post is logged instead of posted.
using System;
using UnityEngine;

public static class FB
{
    public static string UserId
    {
        get { return ""; }
    }

    public static void Feed(
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "")
    {
        Debug.Log("feed: \"" + linkCaption + "\" " + linkName + " " + link + " (not posted: nobody signed in)");
    }
}
