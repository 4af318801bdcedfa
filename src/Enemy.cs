/*
 * Runs one pooled enemy from setData until remove, all from its own Update. The shared piece is
 * effectData: each frame it is reset to the base defense and resistance, then changed in order by
 * the effects, the plug-ins and the queued damages, so nothing carries over unless it is written
 * again. Any of these steps can kill the enemy, and remove releases it to the pool, so Update
 * checks destroyed after each of them. Membership in EnemyManager.enemies follows OnEnable and
 * OnDisable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A walking enemy, reused from the Pool (OnEnable resets it, setData starts it on a cell).
/// Each frame: effects rewrite a fresh EffectData, the plug-ins (updateEnemyPlugin) run, queued
/// damages land, then it walks toward CellManager's next cell at speed * movementRatio + movement.
/// At the end point it takes lifeToReduce lives and leaves.
/// Damage: times EffectData.damageMultiplier, then Extension.getElementMultiplier(this element,
/// attacking element) (RANDOM picks one), onTakeDamage may change it, then defense (a fraction, 0..1) takes its share unless ignoreDefense.
/// maxHp is level * hpPerLevel * the stage difficulty multiplier.
/// A kill pays (money + EffectData.money) * moneyMultiplier * killManaMultiplier in mana with a
/// GOLD gain popup, and the score given to setData (calculateScore by default).
/// Effect sprites (EffectBase.getEffectPrefab) are taken from the pool and follow the enemy.
/// </summary>
[RequireComponent(typeof(LayerAutoSortY))]
public class Enemy : MonoBehaviour, EffectImplementable {

    /// <summary>
    /// Plug-ins get this frame's effectData by ref, so they can change it as effects do. Their time
    /// is scaled by timerRatio: under a 0.7 freeze they get 30% of the frame.
    /// </summary>
    public delegate void UpdateEnemyPlugin(Enemy e, ref EffectData effectData, float timerChanged);
    public event UpdateEnemyPlugin updateEnemyPlugin;

    /// <summary>
    /// finalDamage is by ref, so handlers can rewrite the damage after the element multiplier but
    /// before defense. damageBeforeElement is the value before that multiplier.
    /// </summary>
    public delegate void TakeDamage(Enemy e, ref float damage, float damageBeforeElement, Element element);
    public event TakeDamage onTakeDamage;

    /// <summary>
    /// Raised by remove, both on death and at the end point, before the object goes back to the
    /// pool.
    /// </summary>
    public event Action<Enemy> onRemove;

    public float speed = 60f;
    /// <summary>
    /// A level 5 enemy at difficulty multiplier 1.2 gets 5 * 10 * 1.2 = 60 maxHp. Level 0 still
    /// gets 1 through the Mathf.Max in setData.
    /// </summary>
    const float hpPerLevel = 10f;
    public float defense;
    public float resistance;
    public bool isInvisible;
    public float frogCurseOffsetY;

    public float hp;
    public float maxHp;
    public Element element;
    public short level;
    public short money;
    public EnemyClass enemyClass;
    public sbyte lifeToReduce;
    public float lifeTime;
    public bool destroyed;
    public int invisibleTowerCount;
    public Cell currentCell;

    Cell nextCell;
    int score;
    string currentAnimation;

    List<EffectBase> effects = new List<EffectBase>();
    EffectData effectData;

    exSprite spr;
    exSpriteAnimation anim;
    Auto4DirSprite dirSprite;
    LayerAutoSortY sortY;

    public float startHP {
        get { return hp; }
        set { hp = value; }
    }

    /// <summary>
    /// The resistance after this frame's effects, not the base field.
    /// </summary>
    public float currentResistance {
        get { return effectData.resistance; }
    }

    void Awake () {
        spr = GetComponent<exSprite>();
        anim = GetComponent<exSpriteAnimation>();
        dirSprite = GetComponent<Auto4DirSprite>();
        sortY = GetComponent<LayerAutoSortY>();
        effectData = new EffectData(defense, resistance, spr != null ? spr.offset : Vector2.zero);
        effectData.owner = this;
    }

    void OnEnable () {
        destroyed = false;
        invisibleTowerCount = 0;
        lifeTime = 0f;
        currentAnimation = string.Empty;
        effects.Clear();
        effectData.resetValue(defense, resistance);
        EnemyManager em = Singleton<EnemyManager>.instance;
        // The Contains check keeps the enemy from being listed twice.
        if (em != null && !em.enemies.Contains(this)) {
            em.enemies.Add(this);
        }
    }

    void OnDisable () {
        EnemyManager em = Singleton<EnemyManager>.instance;
        if (em != null) {
            em.enemies.Remove(this);
        }
        // Loops over a copy, so an effect's onRemoved can change the list without breaking the
        // foreach.
        foreach (EffectBase eff in effects.ToArray()) {
            eff.onRemoved();
            eff.releaseSprite();
        }
        effects.Clear();
    }

    public float enemyClassMultiplier () {
        switch (enemyClass) {
            case EnemyClass.MINIBOSS:
                return 2f;
            case EnemyClass.BOSS:
                return 3f;
        }
        return 1f;
    }

    /// <summary>
    /// The score is computed after the other overload has set the data, so calculateScore sees the
    /// new element, level and class.
    /// </summary>
    public void setData (Cell cell, Element element, short level, short money, Vector3 position, EnemyClass enemyClass, sbyte lifeToReduce) {
        setData(cell, element, level, money, position, enemyClass, lifeToReduce, 0);
        score = Singleton<StageManager>.instance.calculateScore(this);
    }

    public void setData (Cell cell, Element element, short level, short money, Vector3 position, EnemyClass enemyClass, sbyte lifeToReduce, int score) {
        this.element = element;
        this.level = level;
        this.money = money;
        this.enemyClass = enemyClass;
        this.lifeToReduce = lifeToReduce;
        this.score = score;
        maxHp = Mathf.Max(1f, level * hpPerLevel * Singleton<StageManager>.instance.getDifficultyMultiplier());
        hp = maxHp;
        transform.position = position;
        currentCell = cell;
        // The route is read here once. Later changes arrive through updatePath or on arrival at
        // each cell.
        nextCell = Singleton<CellManager>.instance.getNextCell(cell);
        useAnimation("Walk");
    }

    void Update () {
        if (destroyed || currentCell == null) {
            return;
        }
        float delta = Time.deltaTime * Singleton<StageManager>.instance.gameSpeed;
        lifeTime += delta;

        // Resetting first makes each effect start from base values. Without it a freeze's factor
        // of 0.3 would compound every frame.
        effectData.resetValue(defense, resistance);
        foreach (EffectBase eff in effects.ToArray()) {
            // Skips effects that an earlier effect removed this frame but that are still in the
            // copy.
            if (!effects.Contains(eff)) {
                continue;
            }
            eff.effectUpdate(ref effectData);
            if (destroyed) {
                return;
            }
        }

        if (updateEnemyPlugin != null) {
            updateEnemyPlugin(this, ref effectData, delta * effectData.timerRatio);
        }
        // activeSelf is checked as well, because a plug-in may have released the object without
        // setting destroyed.
        if (destroyed || !gameObject.activeSelf) {
            return;
        }

        // Queued damages, such as burn ticks, go through the full applyDamage, defense included.
        foreach (EffectData.EffectDamage d in effectData.damages.ToArray()) {
            applyDamage(d.damage, d.element, false);
            if (destroyed) {
                return;
            }
        }
        // Any hp gained this frame is capped at maxHp.
        hp = Mathf.Min(hp, maxHp);

        // An empty name keeps the current clip. Switching only on a change avoids restarting the
        // clip every frame.
        if (effectData.animationName != string.Empty && effectData.animationName != currentAnimation) {
            useAnimation(effectData.animationName);
        }
        if (spr != null) {
            Vector2 offset = effectData.textureOffset;
            // A flipped sprite mirrors the x offset, so the offset stays on the same side of the
            // figure.
            if (spr.isHFlipped) {
                offset.x = -offset.x;
            }
            if (spr.offset.x != offset.x || spr.offset.y != offset.y) {
                spr.offset = offset;
            }
        }

        // With speed 60, movementRatio 0.3 and movement 0, a delta of 0.02 gives a step of 0.36.
        move(delta * (speed * effectData.movementRatio + effectData.movement));
    }

    void move (float step) {
        if (nextCell == null) {
            nextCell = Singleton<CellManager>.instance.getNextCell(currentCell);
            if (nextCell == null) {
                return;
            }
        }
        Vector3 pos = transform.position;
        Vector3 target = nextCell.transform.position;
        // Only x-y distance counts, and the enemy keeps its own depth.
        target.z = pos.z;
        if (dirSprite != null && spr != null) {
            dirSprite.setDir(pos, target);
        }
        float dist = Vector3.Distance(pos, target);
        // A step past the cell snaps onto it. The leftover distance is dropped for this frame.
        if (step >= dist) {
            transform.position = target;
            currentCell = nextCell;
            // At the end point lives are taken only while the stage has not ended. The enemy then
            // leaves through remove, with no reward.
            if (currentCell.type == CellType.ENDPOINT) {
                if (!Singleton<StageManager>.instance.isEnded) {
                    Singleton<StageManager>.instance.life -= lifeToReduce;
                }
                remove();
                return;
            }
            nextCell = Singleton<CellManager>.instance.getNextCell(currentCell);
        } else if (step > 0f) {
            transform.position = pos + (target - pos).normalized * step;
        }
        sortY.updateLayer();
    }

    /// <summary>
    /// Paths were rebuilt: a step toward a cell that can no longer be walked turns back to the
    /// cell it came from; otherwise the new route is read on arrival.
    /// </summary>
    public void updatePath () {
        CellManager cm = Singleton<CellManager>.instance;
        // The end point is never treated as blocked. If the current cell is also unwalkable, the
        // route falls back to that cell's next cell.
        if (nextCell != null && nextCell.type != CellType.ENDPOINT && !cm.movable(nextCell)) {
            nextCell = cm.movable(currentCell) ? currentCell : cm.getNextCell(currentCell);
        }
    }

    public void moveToCell (Cell c) {
        // Unlike move, this takes the cell's z as well.
        transform.position = c.transform.position;
        currentCell = c;
        nextCell = Singleton<CellManager>.instance.getNextCell(c);
    }

    public void useAnimation (string name) {
        if (anim == null) {
            return;
        }
        // The match ignores case. An unknown name leaves the animation and currentAnimation
        // unchanged.
        exSpriteAnimClip clip = anim.animations.Find(c => c != null && string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase));
        if (clip != null) {
            currentAnimation = name;
            anim.Play(clip.name);
        }
    }

    public void applyDamage (float damage, Element element, bool ignoreDefense) {
        if (destroyed) {
            return;
        }
        if (element == Element.RANDOM) {
            // Each RANDOM hit picks one of the five wheel elements anew.
            element = Extension.getRandomElement();
        }
        float damageBeforeElement = damage * effectData.damageMultiplier;
        // For example, 20 FIRE damage on an ICE enemy with damageMultiplier 1 gives 20 * 1.5 = 30,
        // and defense 0.2 then leaves 24.
        float finalDamage = damageBeforeElement * Extension.getElementMultiplier(this.element, element);
        if (onTakeDamage != null) {
            onTakeDamage(this, ref finalDamage, damageBeforeElement, element);
        }
        if (!ignoreDefense) {
            // Clamping keeps defense outside 0..1 from healing or amplifying.
            finalDamage *= 1f - Mathf.Clamp(effectData.defense, 0f, 1f);
        }
        hp -= finalDamage;
        if (hp <= 0f) {
            die();
        }
    }

    void die () {
        StageManager sm = Singleton<StageManager>.instance;
        // With money 10, effectData.money 5, moneyMultiplier 2 and killManaMultiplier 1, the kill
        // pays 30.
        float gain = (money + effectData.money) * effectData.moneyMultiplier * sm.playerItemData.killManaMultiplier;
        sm.money += gain;
        sm.gameScore += score;
        // No popup for a gain below 1, so none would show "+0".
        if (gain >= 1f && sm.gainItemPrefab != null) {
            sm.gainItemPrefab.requestFromPool().GetComponent<GamePlayGain>().setData(Mathf.RoundToInt(gain), transform.position, GamePlayGain.GAIN_TYPE.GOLD);
        }
        remove();
    }

    void remove () {
        // destroyed is set first, so applyDamage and applyEffect calls made during hostDied or
        // onRemove do nothing.
        destroyed = true;
        foreach (EffectBase eff in effects.ToArray()) {
            eff.hostDied(ref effectData);
            eff.onRemoved();
            eff.releaseSprite();
        }
        effects.Clear();
        if (onRemove != null) {
            onRemove(this);
        }
        // The release comes last, after every onRemove listener has run.
        gameObject.releaseToPool();
    }

    /// <summary>
    /// An effect of the same name with a higher priority refuses the new one; a lower or equal one
    /// is replaced.
    /// </summary>
    public bool applyEffect (EffectBase effect) {
        // A destroyed enemy takes no effects.
        return !destroyed && EffectBase.addTo(effects, effect, this);
    }

    public void removeEffect (EffectBase effect) {
        // Remove returns false for an effect not held, so onRemoved and the sprite release run
        // once per effect.
        if (effects.Remove(effect)) {
            effect.onRemoved();
            effect.releaseSprite();
        }
    }
}
