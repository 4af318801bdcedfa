/*
 * Models a path node whose weight is its own towerWeight plus the weight of its cheapest
 * neighbour, computed recursively through adjacency. Reading weight, nextCell or randomNextCell
 * first runs sort once, which orders neighbours and keeps only the cheapest ties.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CellWeight
{
    public int towerWeight;
    public Cell currentCell;
    List<CellWeight> adjacency = new List<CellWeight>();
    /// <summary>
    /// Set once sort has run; the shown code never clears it.
    /// </summary>
    bool sorted = false;

    public CellWeight(Cell current)
    {
        currentCell = current;
    }

    public int weight
    {
        get
        {
            if (!sorted)
            {
                sort();
            }
            // Example: towerWeight 2 with neighbour weights 5, 3, 3 gives 2 + 3 = 5; with no
            // neighbours the result is towerWeight alone.
            return towerWeight + ((adjacency.Count > 0) ? adjacency[0].weight : 0);
        }
    }

    public Cell nextCell
    {
        get
        {
            if (!sorted)
            {
                sort();
            }
            return (adjacency.Count > 0) ? adjacency[0].currentCell : null;
        }
    }

    public void addPath(CellWeight c, int weight)
    {

        if (!adjacency.Contains(c))
        {
            adjacency.Add(c);
        }
    }

    public void sort()
    {
        if (!sorted)
        {
            if (adjacency.Count > 0)
            {
                adjacency.Sort(delegate (CellWeight x, CellWeight y)
                {
                    return x.weight - y.weight;
                });
                int lowest = adjacency[0].weight;
                // Keeps every neighbour tied for lowest weight, so randomNextCell chooses among
                // equally cheap routes.
                adjacency.RemoveAll(obj => obj.weight != lowest);
            }
            sorted = true;
        }
    }
    public Cell randomNextCell
    {
        get
        {
            if (!sorted)
            {
                sort();
            }
            return (adjacency.Count > 0) ? adjacency.getRandom().currentCell : null;
        }
    }
}
