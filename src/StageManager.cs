using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// State of the running stage: lives, mana (money), gold, crystals, score, difficulty, the selected
/// cell and the prefabs others borrow. It drives what nothing else starts: once the current wave has
/// spawned and no enemy is left it asks CellManager for the next wave (the last one wins), and when
/// life reaches 0 the stage is lost. The summary panels are inactive objects the scene hands in;
/// goToSummary activates one. playerItemData is made in Awake (CellManager reads it in Start);
/// onItemDataInitialized is raised on the first Update, after every Start has subscribed.
/// The high score is kept per stage and difficulty in SaveGameManager ("highScore_STAGE_DIFF").
/// </summary>
public class StageManager : Singleton<StageManager> {

    public float gameSpeed = 1f;
    public int life = 20;
    public float money;
    public int stageGold;
    public int dragonCrystal;
    public int goldRunnerGold;
    public MSInt gameScore = new MSInt(0);
    public bool isNewHighScore;
    public int winStatus;
    public bool isEnded;

    public GameDifficulty difficulty;
    public StageType stageType = StageType.NORMAL;
    public float stageDifficultyMultiplier = 1f;

    const float waveRestTime = 5f;
    static readonly float[] byDifficulty = { 0.8f, 1f, 1.3f, 1.7f };

    public GameObject gainItemPrefab;
    public GameObject AudioPrefab;
    public List<GameObject> effectPrefabs = new List<GameObject>();

    public TowerChooser towerChooser;
    public GameObject summaryWin;
    public GameObject summaryLose;

    public PlayerItemData playerItemData;
    public event Action onItemDataInitialized;
    bool itemDataRaised;

    Cell _selected;
    public Cell selected {
        get { return _selected; }
        set {
            _selected = value;
            if (value == null) {
                towerChooser.disable();
            } else {
                towerChooser.enable();
                towerChooser.target = value.gameObject;
            }
        }
    }

    void Awake () {
        difficulty = (GameDifficulty)Singleton<SceneParameter>.instance.getInt("difficulty", 0);
        playerItemData = new PlayerItemData();
    }

    void Update () {
        if (!itemDataRaised) {
            itemDataRaised = true;
            if (onItemDataInitialized != null) {
                onItemDataInitialized();
            }
        }
        if (isEnded) {
            return;
        }
        if (life <= 0) {
            life = 0;
            goToSummary(2);
            return;
        }
        CellManager cm = Singleton<CellManager>.instance;
        EnemyManager em = Singleton<EnemyManager>.instance;
        // nextWave does nothing until the wave has fully spawned.
        if (cm != null && cm.started && em != null && em.enemies.Count == 0) {
            cm.nextWave(waveRestTime);
        }
    }

    /// <summary>
    /// EASY 0.8, NORMAL 1, HARD 1.3, HELL 1.7, times the stage's own multiplier.
    /// </summary>
    public float getDifficultyMultiplier () {
        return byDifficulty[(int)difficulty] * stageDifficultyMultiplier;
    }

    /// <summary>
    /// Ten points a level, times the class and difficulty multipliers.
    /// </summary>
    public int calculateScore (Enemy e) {
        return Mathf.RoundToInt(e.level * 10 * e.enemyClassMultiplier() * getDifficultyMultiplier());
    }

    public GameObject getEffectPrefab (string name) {
        return effectPrefabs.Find(obj => obj != null && obj.name == name);
    }

    /// <summary>
    /// status 1: win, 2: lose.
    /// </summary>
    public void goToSummary (int status) {
        if (isEnded) {
            return;
        }
        isEnded = true;
        winStatus = status;
        selected = null;

        SaveGameManager save = Singleton<SaveGameManager>.instance;
        string key = "highScore_" + Singleton<SceneParameter>.instance.getString("stageName", "Unknown") + "_" + (int)difficulty;
        int score = gameScore.getData;
        isNewHighScore = score > save.getInt(key, 0);
        if (isNewHighScore) {
            save.setInt(key, score);
        }
        if (status == 1) {
            stageGold = Mathf.RoundToInt(stageGold * playerItemData.goldMultiplier) + goldRunnerGold;
        }
        save.save();

        GameObject panel = status == 1 ? summaryWin : summaryLose;
        if (panel != null) {
            panel.SetActive(true);
        }
        Debug.Log(status == 1 ? "Stage cleared" : "Stage lost");
    }

    public void vibrate () {
        Handheld.Vibrate();
    }

    /// <summary>
    /// World units per screen pixel at the current zoom (1 when the camera shows 640 units on a
    /// 640-pixel-high screen).
    /// </summary>
    public static float getScreenScale () {
        return Camera.main.orthographicSize / (Screen.height / 2f);
    }
}
