/*
 * Holds one shop entry: its keys, localized name and description, sprite-bearing GameObject, stock
 * counts, prices and page, plus per-element equipped flags. The main constructor normalizes keys,
 * fills text from the string table and sets the sprite; the copy constructor duplicates identity,
 * stock and page onto a cloned GameObject.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ShopItem {

	public string inAppKey;
	public string imageName;
	public string inGameKey;
	public string inGameName;
	public string description;
	public GameObject gameObject;
	public int numLeft;
	public int goldPrice;
	public int crystalPrice;
	public int inAppPrice;
	public int maxStoreItem;
	public int currentNumItem;
	
	public int page;

	/// <summary>
	/// Elements never set read as not equipped; every instance, copies included, starts with an
	/// empty map.
	/// </summary>
	private Dictionary<string,bool> isEquipped = new Dictionary<string,bool>();
	
	public ShopItem( string inGameKey, string imageName, string inAppKey, GameObject gameObject, int numLeft, int goldPrice, int crystalPrice, float inAppPrice , int maxStoreItem )
	{
        // "N/A" marks a missing key and becomes empty, so the sprite change below may receive an
        // empty name.
        this.inAppKey = (inAppKey == "N/A") ? string.Empty : inAppKey;
        this.imageName = (imageName == "N/A") ? string.Empty : imageName;
		this.inGameKey = inGameKey;
		this.inGameName = ("item.name."+inGameKey).fromStringTable();
		this.gameObject = gameObject;
        this.gameObject.GetComponent<exSprite>().changeSprite( this.imageName );
		this.numLeft = numLeft;
		this.currentNumItem = numLeft;
		this.goldPrice = goldPrice;
		this.crystalPrice = crystalPrice;
		// Stored in hundredths, rounded, e.g. 4.99 becomes 499 and 1.5 becomes 150.
		this.inAppPrice = Mathf.RoundToInt(inAppPrice*100);
		this.maxStoreItem = maxStoreItem;
        this.description = ("item.description." + inGameKey).fromStringTable();
	}
	
	public ShopItem(ShopItem tmp)
	{
        this.inAppKey = tmp.inAppKey;
        this.imageName = tmp.imageName;
		this.inGameKey = tmp.inGameKey;
		this.inGameName = tmp.inGameName;
		// The copy owns a cloned GameObject rather than sharing the source's.
		this.gameObject = tmp.gameObject.clone();
		this.numLeft = tmp.numLeft;
		this.maxStoreItem = tmp.maxStoreItem;
		this.page = tmp.page;
	}

	public bool getIsEquipped(string element)
	{
		// Checking first makes an unknown element return false instead of throwing
		// KeyNotFoundException.
		if(isEquipped.ContainsKey(element))
		{
			return isEquipped[element];
		}
		return false;
	}

	public void setIsEquipped(string element, bool val)
	{
		// The indexer adds or overwrites, so repeated calls keep only the latest value.
		isEquipped[element] = val;
	}
}
