using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the player's towers and the adjacency table. A row of adjacencyData (built at Start, its
/// ammo prefab from Resources prefab/Ammo/NAME) joins two elements in either order: same element =
/// fusion, different = hybrid, one row for each of the twelve special ammo. The tower of
/// element1 fires the row's special ammo; for a fusion the tower registered first does. A row with
/// needSaveKey is used only once PlayerPrefs holds its key above 0.
/// getStrongElement picks the player's leading element by tower count, summed levels, summed
/// damage (data) or summed route cells next to towers (weight), and returns the element strong
/// against it (a random one when there are no towers).
/// </summary>
public class TowerManager : Singleton<TowerManager>
{
	public enum STRONG_ELEMENT_TYPE
	{
		NUMTOWER,
		TOWERLEVEL,
		TOWERDATA,
		TOWERWEIGHT,
	}

	public List<TowerBase> towers = new List<TowerBase>();
	public List<TowerAdjacencyData> adjacencyData = new List<TowerAdjacencyData>();

	void Start()
	{
		addAdjacency(Element.FIRE, Element.FIRE, "InfernoStrikeAmmo");
		addAdjacency(Element.FIRE, Element.ICE, "PyroBlastAmmo");
		addAdjacency(Element.EARTH, Element.EARTH, "GaiaWrathAmmo");
		addAdjacency(Element.EARTH, Element.FIRE, "CrimsonRockAmmo");
		addAdjacency(Element.FORCE, Element.FORCE, "ElementVortexAmmo");
		addAdjacency(Element.FORCE, Element.GOLD, "ChaosBlowAmmo");
		addAdjacency(Element.GOLD, Element.GOLD, "PhilosopherStoneAmmo");
		addAdjacency(Element.GOLD, Element.WOOD, "MegaBombAmmo");
		addAdjacency(Element.ICE, Element.ICE, "IceLanceAmmo");
		addAdjacency(Element.ICE, Element.EARTH, "CrystalNovaAmmo");
		addAdjacency(Element.WOOD, Element.WOOD, "DeadlyIvyAmmo");
		addAdjacency(Element.WOOD, Element.FORCE, "ThornPathAmmo");
	}

	void addAdjacency(Element e1, Element e2, string ammoName)
	{
		adjacencyData.Add(new TowerAdjacencyData(e1, e2, (GameObject)Resources.Load("prefab/Ammo/" + ammoName), 6f, ammoName, "", false));
	}

	public List<TowerBase> findTowerInRange(Vector3 pos, float range, TowerBase exclude = null)
	{
		return towers.Where(t => t && t != exclude && (t.transform.position - pos).sqrMagnitude <= range * range).ToList();
	}

	public Element getStrongElement(STRONG_ELEMENT_TYPE type)
	{
		CellManager cm = Singleton<CellManager>.instance;
		Dictionary<Element, float> score = new Dictionary<Element, float>();
		foreach(TowerBase t in towers.Where(arg => arg))
		{
			float v = 1f;
			if(type == STRONG_ELEMENT_TYPE.TOWERLEVEL)
				v = t.level;
			else if(type == STRONG_ELEMENT_TYPE.TOWERDATA)
				v = t._realDamage;
			else if(type == STRONG_ELEMENT_TYPE.TOWERWEIGHT)
				v = t.ownerCell == null ? 0 : cm.getAdjacencyCell(t.ownerCell).Count(c => c != null && cm.movable(c));
			float old;
			score.TryGetValue(t.element, out old);
			score[t.element] = old + v;
		}
		if(score.Count == 0)
			return Extension.getRandomElement();
		return Extension.getStrongElement(score.OrderByDescending(p => p.Value).First().Key);
	}

	/// <summary>
	/// The timers this tower fires with its current neighbours (Cell.getAdjacencyTower).
	/// </summary>
	public List<SpecialAmmoTimer> getSpecialAmmoTimers(TowerBase tower)
	{
		List<SpecialAmmoTimer> result = new List<SpecialAmmoTimer>();
		Cell cell = tower.ownerCell;
		if(cell == null)
			return result;
		foreach(TowerBase other in cell.getAdjacencyTower())
		{
			if(!other || other == tower)
				continue;
			TowerAdjacencyData d = adjacencyData.Find(a => (a.element1 == tower.element && a.element2 == other.element)
				|| (a.element2 == tower.element && a.element1 == other.element));
			if(d == null || (d.needSaveKey && PlayerPrefs.GetInt(d.key, 0) <= 0))
				continue;
			bool fires = d.element1 != d.element2 ? tower.element == d.element1 : towers.IndexOf(tower) < towers.IndexOf(other);
			if(fires)
				result.Add(new SpecialAmmoTimer(d, tower, other));
		}
		return result;
	}
}
