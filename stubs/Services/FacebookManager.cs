// Stand-in for the Facebook data loader: sign-in never completes, so onLoadedAllData is never raised.
using System;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    public Action onLoadedAllData;
}
