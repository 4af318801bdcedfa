// Stand-in for the Facebook data loader: signIn (the host's `signin` line) signs the player in and raises onLoadedAllData.
using System;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    public Action onLoadedAllData;

    /// <summary>Signed in from then on (FB.IsLoggedIn), and the player's data counts as loaded.</summary>
    public void signIn()
    {
        FB.loggedIn = true;
        Debug.Log("FacebookManager: signed in");
        if (onLoadedAllData != null)
            onLoadedAllData();
    }
}
