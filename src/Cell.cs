using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One grid tile: its type, the exits it blocks (n, e, s, w), its grid index and the tower built
/// on it. A tap on the MouseListener of the same object asks CellManager's click listeners
/// (skills, stun effects may veto it) and, if still clickable, selects the cell, which opens the
/// tower chooser on it.
/// </summary>
public class Cell : MonoBehaviour {

    public CellType type;
    public List<char> blockedPath = new List<char>();
    public GameObject tower;

    int cellIndexX;
    int cellIndexY;

    public TowerBase towerBase {
        get { return tower != null ? tower.GetComponent<TowerBase>() : null; }
    }

    void Start () {
        MouseListener mouse = GetComponent<MouseListener>();
        if (mouse != null) {
            mouse.mouseClickFunc += onClick;
        }
    }

    void onClick () {
        bool isClickable = true;
        Singleton<CellManager>.instance.onCellClick(this, ref isClickable);
        if (isClickable) {
            Singleton<StageManager>.instance.selected = this;
        }
    }

    public void setCellIndex (int x, int y) {
        cellIndexX = x;
        cellIndexY = y;
    }

    public int getCellIndexX () {
        return cellIndexX;
    }

    public int getCellIndexY () {
        return cellIndexY;
    }

    /// <summary>
    /// Towers on the four neighbouring cells.
    /// </summary>
    public List<TowerBase> getAdjacencyTower () {
        List<TowerBase> result = new List<TowerBase>();
        foreach (Cell c in Singleton<CellManager>.instance.getAdjacencyCell(this)) {
            if (c != null && c.towerBase != null) {
                result.Add(c.towerBase);
            }
        }
        return result;
    }
}
