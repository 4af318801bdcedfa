using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension and static helpers used all over the game.
/// Element wheel: each of FIRE, ICE, WOOD, EARTH, GOLD is strong against the next one and weak
/// against the previous one, in a circle: FIRE > ICE > WOOD > EARTH > GOLD > FIRE.
/// FORCE, NON_ELEMENT (and the wave-script kinds) are neutral to everything.
/// An attack strong against the defender deals STRONG_MULTIPLIER times the damage, a weak one
/// WEAK_MULTIPLIER times.
/// </summary>
public static class Extension
{
    const float STRONG_MULTIPLIER = 1.5f;
    const float WEAK_MULTIPLIER = 0.5f;

    static readonly Element[] wheel = { Element.FIRE, Element.ICE, Element.WOOD, Element.EARTH, Element.GOLD };

    public static T getRandom<T>(this List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static GameObject requestFromPool(this GameObject prefab, int id = PoolID.DEFAULT)
    {
        return Singleton<Pool>.instance.request(prefab, id);
    }

    public static void releaseToPool(this GameObject go)
    {
        Singleton<Pool>.instance.release(go);
    }

    public static GameObject clone(this GameObject go)
    {
        return Singleton<Pool>.instance.request(go, PoolID.DEFAULT);
    }

    public static string fromStringTable(this string key)
    {
        StringTable table = SingletonScriptable<StringTable>.instance;
        return table.getString(key, table.language);
    }

    /// <summary>
    /// Destroys the pool's released copies, then loads the scene.
    /// </summary>
    public static void loadSceneClearMem(string scene)
    {
        Singleton<Pool>.instance.clearReleased();
        Application.LoadLevel(scene);
    }

    public static int getIntFromSave(string key)
    {
        return Singleton<SaveGameManager>.instance.getInt(key, 0);
    }

    public static void setIntToSave(string key, int value)
    {
        Singleton<SaveGameManager>.instance.setInt(key, value);
    }

    /// <summary>
    /// Parses the wave script's element column: an Element name (any case) or its number.
    /// </summary>
    public static Element getElement(this string s)
    {
        return (Element)Enum.Parse(typeof(Element), s.Trim(), true);
    }

    public static Element getRandomElement()
    {
        return wheel[UnityEngine.Random.Range(0, wheel.Length)];
    }

    static int wheelIndex(Element e)
    {
        return Array.IndexOf(wheel, e);
    }

    /// <summary>
    /// How the attacker's element fares against the defender's.
    /// </summary>
    public static ElementStatus getElementStatus(this Element defender, Element attacker)
    {
        int d = wheelIndex(defender);
        int a = wheelIndex(attacker);
        if (d < 0 || a < 0)
        {
            return ElementStatus.NEUTRAL;
        }
        if ((a + 1) % wheel.Length == d)
        {
            return ElementStatus.STRONG;
        }
        if ((d + 1) % wheel.Length == a)
        {
            return ElementStatus.WEAK;
        }
        return ElementStatus.NEUTRAL;
    }

    /// <summary>
    /// The element strong against e (e itself when e is neutral).
    /// </summary>
    public static Element getStrongElement(this Element e)
    {
        int i = wheelIndex(e);
        return i < 0 ? e : wheel[(i + wheel.Length - 1) % wheel.Length];
    }

    /// <summary>
    /// Damage multiplier of an attack by attacker on defender.
    /// </summary>
    public static float getElementMultiplier(Element defender, Element attacker)
    {
        switch (defender.getElementStatus(attacker))
        {
            case ElementStatus.STRONG:
                return STRONG_MULTIPLIER;
            case ElementStatus.WEAK:
                return WEAK_MULTIPLIER;
            default:
                return 1f;
        }
    }

    public static float getElementMultiplierInverse(Element defender, Element attacker)
    {
        return 1f / getElementMultiplier(defender, attacker);
    }

    /// <summary>
    /// Sort order with the stronger class first (BOSS, MINIBOSS, NORMAL).
    /// </summary>
    public static int classCompare(this EnemyClass a, EnemyClass b)
    {
        return ((int)b).CompareTo((int)a);
    }

    /// <summary>
    /// min &lt;= v &lt;= max.
    /// </summary>
    public static bool isInRange(this float v, float min, float max)
    {
        return v >= min && v <= max;
    }

    /// <summary>
    /// min &lt;= v &lt;= max.
    /// </summary>
    public static bool isInLength(this int v, int max, int min)
    {
        return v >= min && v <= max;
    }

    /// <summary>
    /// The vector on the x–y plane (z dropped).
    /// </summary>
    public static Vector3 normalize2D(this Vector3 v)
    {
        return new Vector3(v.x, v.y, 0f);
    }

    public static void changeSprite(this exSprite spr, string sprName)
    {
        Singleton<SpriteManager>.instance.changeSprite(spr, sprName);
    }
}
