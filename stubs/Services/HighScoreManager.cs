// Stand-in for the online high-score server: keeps posted scores in memory (as long as this object lives).
using System;
using System.Collections.Generic;
using UnityEngine;

public class HighScoreManager : MonoBehaviour
{
    private Dictionary<string, List<int>> scores = new Dictionary<string, List<int>>();

    public void postHighscore(int score, string stage, int wave, Action onCompleted)
    {
        if (!scores.ContainsKey(stage))
            scores[stage] = new List<int>();
        scores[stage].Add(score);
        Debug.Log("HighScoreManager: posted " + score + " for " + stage + " (wave " + wave + ")");
        if (onCompleted != null)
            onCompleted();
    }

    /// <summary>The scores posted for stage, best first.</summary>
    public List<int> getScores(string stage)
    {
        List<int> list = scores.ContainsKey(stage) ? new List<int>(scores[stage]) : new List<int>();
        list.Sort((a, b) => b.CompareTo(a));
        return list;
    }

    public void shareHighscore(int score, string stageShowName, string bgName, int winStatus)
    {
        Debug.Log("HighScoreManager: share " + score + " on " + stageShowName + (FB.IsLoggedIn ? " (shared)" : " (not signed in to Facebook; not shared)"));
    }
}
