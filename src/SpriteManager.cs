/*
 * Builds a static name-to-sprite lookup over all configured atlases, then lets callers switch an
 * exSprite to a named sprite. Start fills the shared dictionary only while it is empty, so
 * whichever instance runs first builds it for every instance. changeSprite calls Start first, so
 * lookups work even if Unity has not yet run it.
 */
using System;
using System.Collections.Generic;

public struct SpriteInfo
{
	public exAtlas atlas;
	public int index;
	public SpriteInfo(exAtlas _atlas, int _index)
	{
		this.atlas = _atlas;
		this.index = _index;
	}
}

class SpriteDuplicateException : Exception
{
	public SpriteDuplicateException (string sprName, string atlasName, string previousAtlasName) : base ("Duplicate sprite name " + sprName + " in " + atlasName + " and " + previousAtlasName) {}
}
class SpriteNotFoundException : Exception
{
	public SpriteNotFoundException (string sprName) : base ("Sprite " + sprName + " not found") {}
}


public class SpriteManager : Singleton<SpriteManager>
{
	public List<exAtlas> atlases = new List<exAtlas>();
	public List<UnityEngine.Material> spriteFont = new List<UnityEngine.Material>();
	public static Dictionary<string, SpriteInfo> spriteInfo = new Dictionary<string, SpriteInfo>();

	void Start ()
	{
		if (SpriteManager.spriteInfo.Count == 0)
		{
			List<string> names = new List<string>();
			foreach (UnityEngine.Material font in this.spriteFont)
			{
				names.Add(font.name);
			}
			foreach (exAtlas atlas in this.atlases)
			{
				foreach (exAtlas.Element e in atlas.elements) {
					// A repeated name throws unless it matches a sprite-font material name; those
					// repeats are allowed and the later atlas overwrites the entry.
					if (SpriteManager.spriteInfo.ContainsKey(e.name) && names.Exists(obj => obj == e.name) == false)
					{
						throw new SpriteDuplicateException(e.name, atlas.name, SpriteManager.spriteInfo[e.name].atlas.name);
					}
					SpriteManager.spriteInfo[e.name] = new SpriteInfo(atlas, atlas.GetIndexByName(e.name));
				}
			}
		}
	}

	public void changeSprite(exSprite spr, string sprName)
	{
		Start();
		// An empty name leaves the sprite untouched; any other unknown name throws
		// SpriteNotFoundException.
		if (sprName == string.Empty)
		{
			return;
		}
		
		//not in cache
		if (SpriteManager.spriteInfo.ContainsKey(sprName) == false)
		{
			throw new SpriteNotFoundException(sprName);
		} 
		else
		{
			spr.SetSprite(SpriteManager.spriteInfo[sprName].atlas, SpriteManager.spriteInfo[sprName].index, true);
		}
	}
}
