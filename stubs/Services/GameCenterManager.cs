// Stand-in for the Game Center achievement service (not signed in): adds up progress per achievement and logs it.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
    private Dictionary<string, int> progress = new Dictionary<string, int>();

    public void processProgress(string achievement, int amount)
    {
        int total;
        progress.TryGetValue(achievement, out total);
        progress[achievement] = total + amount;
        Debug.Log("GameCenterManager: " + achievement + " progress " + progress[achievement]);
    }
}
