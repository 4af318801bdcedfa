/*
 * A skill that swaps two cells' towers. applySkill only takes over cell clicks and shows the first
 * prompt; the first click must pick a cell with a tower and the second picks the destination. Only
 * after the swap is a use spent.
 */
using UnityEngine;

public class SkillTeleport : PlayerSkillBase {
	public Cell toSwap;
	public GameObject firstText;
	public GameObject secondText;

	void Start()
	{
		base.Start();
		firstText = transform.FindChild("textSelectTarget1").gameObject;
		secondText = transform.FindChild("textSelectTarget2").gameObject;
	}

	protected override void skillReady ()
	{
		base.skillReady ();
	}
	
	protected override void skillUsed ()
	{
		base.skillUsed ();
	}

	/// <summary>
	/// skillUsed is not called here; it waits for the second cell click.
	/// </summary>
	public override void applySkill ()
	{
		Singleton<CellManager>.instance.registerCellClick(onCellClick);
		firstText.SetActive (true);
	}

	public void onCellClick(Cell c , ref bool isClickable)
	{
		// A first click on a cell without a tower is ignored and keeps waiting.
		if(toSwap == null && c.towerBase != null)
		{
			toSwap = c;
			firstText.SetActive (false);
			secondText.SetActive(true);
		}
		else if (toSwap != null)
		{
			// The second click can be any cell, including the first one.
			Singleton<CellManager>.instance.swapTower(toSwap , c);
			Singleton<CellManager>.instance.unregisterCellClick(onCellClick);
			toSwap = null;
			secondText.SetActive (false);
			Singleton<GameCenterManager>.instance.processProgress("timeTraveler" , 1);
			skillUsed();
		}
		
		// Every click made while this handler is registered is reported back as not clickable.
		isClickable = false;
	}

	public override void cancel()
	{
		base.cancel();
		// Cancelling between the two clicks also drops the cell hook and the chosen cell, so the
		// next use starts over.
		Singleton<CellManager>.instance.unregisterCellClick(onCellClick);
		toSwap = null;
		firstText.SetActive (false);
		secondText.SetActive (false);
	}
}
