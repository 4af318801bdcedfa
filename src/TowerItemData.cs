/*
 * Holds tower-side item modifiers and a record tying two Element values to an ammo prefab, timer,
 * ammo name and key. It also turns modifiers that are not at their default into localized
 * description lines. TowerItemData starts with every multiplier at 1.0 and an empty immune set.
 * getDiff emits one line for each multiplier that differs from 1.0, reading each format from the
 * string table, then one combined immunity sentence.
 */
using System.Collections.Generic;
using System.Text;

public class TowerAdjacencyData
{	
	public Element element1;
	public Element element2;
	public UnityEngine.GameObject prefabAmmo;
	public float timer;
	public string ammoName;
	public string key;
	public bool needSaveKey;
	
	public TowerAdjacencyData (Element e1, Element e2, UnityEngine.GameObject prefab, float timer, string ammoName, string key, bool needSaveKey)
	{
		this.element1 = e1;
		this.element2 = e2;
		this.prefabAmmo = prefab;
		this.timer = timer;
		this.ammoName = ammoName;
		this.key = key;
		this.needSaveKey = needSaveKey;
	}
}

public class TowerItemData
{
	public float atkMultiplier = 1.0f;
	public float rangeMultiplier = 1.0f;
	public float speedMultiplier = 1.0f;
	public float fusionSpeedMultiplier = 1.0f;
	public float hybridSpeedMultiplier = 1.0f;
	public float effectMultiplier = 1.0f;
	public float upgradeMultiplier = 1.0f;
	public float teleportStunMultiplier = 1.0f;
	public HashSet<string> immune = new HashSet<string>();

	public TowerItemData () {}
	
	public List<string> getDiff ()
	{
		List<string> result = new List<string>();
		if (this.fusionSpeedMultiplier != 1.0f)
		{
			// Shown as a whole percent gain: 1.25 gives (0.25 * 100) formatted N0, so "25"; values
			// below 1.0 give negative numbers.
			result.Add(string.Format("itemDescription.fusionChance".fromStringTable(), ((this.fusionSpeedMultiplier - 1.0f) * 100.0f).ToString("N0")));
		}
		if (this.hybridSpeedMultiplier != 1.0f)
		{
			result.Add(string.Format("itemDescription.hybridChance".fromStringTable(), ((this.hybridSpeedMultiplier - 1.0f) * 100.0f).ToString("N0")));
		}
		if (this.effectMultiplier != 1.0f)
		{
			result.Add(string.Format("itemDescription.effectChance".fromStringTable(), ((this.effectMultiplier - 1.0f) * 100.0f).ToString("N0")));
		}
		if (this.upgradeMultiplier != 1.0f)
		{
			result.Add(string.Format("itemDescription.summonCooldown".fromStringTable(), ((this.upgradeMultiplier - 1.0f) * 100.0f).ToString("N0")));
		}
		if (this.teleportStunMultiplier != 1.0f)
		{
			// Inverted so a reduction reads positive: a multiplier of 0.8 gives (1 - 0.8) * 100,
			// formatted as 20.
			result.Add(string.Format("itemDescription.teleportCooldown".fromStringTable(), ((1.0f - this.teleportStunMultiplier) * 100.0f).ToString("N0")));
		}
		if (this.immune.Count > 0)
		{
			StringBuilder str = new StringBuilder();
			str.Append("itemDescription.immune.base".fromStringTable());
			int i = 0;
			foreach (string e in this.immune)
			{
				str.Append(("itemDescription.immune." + e).fromStringTable());
				// Every entry except the last two is followed by ", ", the second-to-last by the
				// localized "and", and the last by nothing; with three entries the pattern is A,
				// B, then the and-string before C.
				if (i < this.immune.Count - 2)
				{
					str.Append(", ");
				}
				else if (i == this.immune.Count - 2)
				{
					str.Append("itemDescription.immune.and".fromStringTable());
				}
				i++;
			}
			result.Add(str.ToString());
		}
		return result;
	}
}
