using UnityEngine;

/// <summary>
/// One item of the tower chooser ring, built from towerPrefab. On an empty cell (not a spawn or end
/// point) it offers to build its tower for price; on a cell holding a tower of the same element
/// below maxLevel it offers the upgrade for price * level; otherwise it hides. The first tap
/// confirms (shows priceText and, for an upgrade, the chooser's upgrade text); the second pays the
/// mana and builds or upgrades, if the mana suffices and, for a build, a path is left.
/// </summary>
public class TowerChooserItem : MonoBehaviour
{
	public GameObject towerPrefab;
	public float price = 10f;
	const float buildTime = 1f;
	const int maxLevel = 5;
	public SpriteFont priceText;
	public TowerChooser parentChooser;

	bool confirmed;
	bool enoughMoney;
	float currentPrice;

	void Start()
	{
		GetComponent<MouseListener>().mouseClickFunc += onClick;
		if(parentChooser == null || !parentChooser.isEnable)
			disable();
	}

	public void updatePos(Vector3 center, Vector3 offset)
	{
		transform.position = center + offset;
	}

	public void enable(bool isEnoughMoney)
	{
		Cell c = Singleton<StageManager>.instance.selected;
		TowerBase t = c != null ? c.towerBase : null;
		bool show;
		if(t != null)
			show = t.element == towerPrefab.GetComponent<TowerBase>().element && t.level < maxLevel;
		else
			show = c != null && c.type != CellType.SPAWNPOINT && c.type != CellType.ENDPOINT;
		gameObject.SetActive(show);
		recalTowerPrice(isEnoughMoney);
	}

	public void disable()
	{
		unConfirm();
		gameObject.SetActive(false);
	}

	public void recalTowerPrice(bool isEnoughMoney)
	{
		Cell c = Singleton<StageManager>.instance.selected;
		TowerBase t = c != null ? c.towerBase : null;
		currentPrice = t != null ? price * t.level : price;
		enoughMoney = isEnoughMoney && Singleton<StageManager>.instance.money >= currentPrice;
		if(priceText)
			priceText.text = currentPrice.ToString("0");
		GetComponent<exSprite>().color = enoughMoney ? Color.white : Color.gray;
	}

	public void unConfirm()
	{
		confirmed = false;
		if(priceText)
			priceText.gameObject.SetActive(false);
	}

	void onClick()
	{
		StageManager stage = Singleton<StageManager>.instance;
		Cell c = stage.selected;
		if(c == null)
			return;
		TowerBase t = c.towerBase;
		recalTowerPrice(true);
		if(!confirmed)
		{
			parentChooser.unConfirmAll();
			confirmed = true;
			if(priceText)
				priceText.gameObject.SetActive(true);
			if(t != null)
				parentChooser.showUpgradeText("LV " + (t.level + 1));
			return;
		}
		if(!enoughMoney || (t != null && t.isStartBuilding))
			return;

		CellManager cm = Singleton<CellManager>.instance;
		if(t != null)
		{
			stage.money -= currentPrice;
			t.level++;
			t.startDelayBuild(buildTime * t.itemData.upgradeMultiplier);
		}
		else
		{
			if(!cm.prepareTryPath(c))
			{
				Debug.Log("Build refused: it would block every path");
				unConfirm();
				return;
			}
			stage.money -= currentPrice;
			GameObject go = (GameObject)Instantiate(towerPrefab);
			go.transform.position = c.transform.position;
			t = go.GetComponent<TowerBase>();
			c.tower = go;
			t.ownerCell = c;
			c.type = CellType.NONE;
			cm.cellsWithTower.Add(c);
			cm.buildPath();
			Singleton<TowerManager>.instance.towers.Add(t);
			t.startDelayBuild(buildTime * t.itemData.upgradeMultiplier);
			t.refreshAdjacency();
			foreach(TowerBase n in c.getAdjacencyTower())
				n.refreshAdjacency();
		}
		stage.selected = null;
	}
}
