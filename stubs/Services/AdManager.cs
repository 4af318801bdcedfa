// Stand-in for the ad network (no ads here): logs the placement asked for, shows nothing.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public void preLoadAds(string placement)
    {
        Debug.Log("AdManager: preload ads for " + placement + " (no ad network)");
    }

    public void showAds(string placement)
    {
        Debug.Log("AdManager: show ads for " + placement + " (no ad network)");
    }
}
