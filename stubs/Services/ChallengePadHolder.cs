// Stand-in for the online leaderboard panel: logs the stage's scores kept by HighScoreManager.
using System.Collections.Generic;
using UnityEngine;

public class ChallengePadHolder : MonoBehaviour
{
    /// <summary>Nothing is drawn, so there is no layer to put the panel on.</summary>
    public void setLayer(string name)
    {
    }

    public void changeStage(string stage, bool challenge)
    {
        HighScoreManager server = FindObjectOfType(typeof(HighScoreManager)) as HighScoreManager;
        List<int> list = server != null ? server.getScores(stage) : new List<int>();
        Debug.Log("Leaderboard " + stage + (challenge ? " (challenge)" : "") + ": " + (list.Count == 0 ? "no scores" : string.Join(", ", list)));
    }
}
