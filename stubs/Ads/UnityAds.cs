// Stand-in for the Unity Ads SDK: "plays" a video by calling the show delegate, then the hide delegate.
using System.Collections;
using UnityEngine;

public static class UnityAds
{
    public delegate void UnityAdsShow();
    public delegate void UnityAdsHide();
    public delegate void UnityAdsCampaignsFetchFailed();

    public static bool failCampaignFetch;

    private const float videoLength = 2f;
    private static UnityAdsShow showDelegate;
    private static UnityAdsHide hideDelegate;
    private static UnityAdsCampaignsFetchFailed fetchFailedDelegate;
    private static Runner runner;

    /// <summary>
    /// Both give a fixed true here, while the Unity Ads SDK reports whether an ad can show.
    /// </summary>
    public static bool canShow()
    {
        return true;
    }

    public static bool canShowAds()
    {
        return true;
    }

    public static void setShowDelegate(UnityAdsShow action)
    {
        showDelegate = action;
    }

    public static void setHideDelegate(UnityAdsHide action)
    {
        hideDelegate = action;
    }

    public static void setCampaignsFetchFailedDelegate(UnityAdsCampaignsFetchFailed action)
    {
        fetchFailedDelegate = action;
    }

    public static void show(string zone)
    {
        Engine.Output.WriteLine("Ads: video shown (" + zone + ")");
        if (runner == null)
        {
            GameObject go = new GameObject("UnityAds");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        // No video plays here: show fires a frame later, and hide fires after videoLength seconds.
        runner.StartCoroutine(Play());
    }

    private static IEnumerator Play()
    {
        yield return null;
        if (showDelegate != null)
        {
            showDelegate();
        }
        if (failCampaignFetch)
        {
            if (fetchFailedDelegate != null)
            {
                fetchFailedDelegate();
            }
        }
        else
        {
            yield return new WaitForSeconds(videoLength);
        }
        if (hideDelegate != null)
        {
            hideDelegate();
        }
    }

    private class Runner : MonoBehaviour
    {
    }
}
