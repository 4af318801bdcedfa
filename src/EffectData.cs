/*
 * Holds the per-frame stat record that effects change through effectUpdate(ref EffectData).
 * resetValue puts back the neutral values: ratios and multipliers at 1, movement at 0, damages
 * cleared and input unblocked. Effects then scale or overwrite the fields they need. The
 * constructor captures the base texture offset once, so every reset restores it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EffectData{
    public struct EffectDamage{
        public Element element;
        public float damage;

        public EffectDamage(float damage, Element element) {
            this.damage = damage;
            this.element = element;
        }
    }
    
    public float movementRatio;
    public float movement;

    public float timerRatio;

    public EffectImplementable owner;
    public float defense;
    public float resistance;

    public float money;
    public float moneyMultiplier;

    public List<EffectDamage> damages = new List<EffectDamage>();

    public bool blockInput;

    public string animationName;

    public Element element;
    public float damageMultiplier;

    public Vector2 textureOffset;
    /// <summary>
    /// Set only in the constructor. resetValue copies it back into textureOffset, which undoes
    /// per-frame overrides such as the frog curse offset.
    /// </summary>
    private Vector2 baseTextureOffset;

    public EffectData(float defense, float resistance, Vector2 textureOffset) {
        baseTextureOffset = textureOffset;

        resetValue(defense, resistance);
    }

    /// <summary>
    /// Both defaults are 0, so a call with no arguments also zeroes defense and resistance, not
    /// just the ratios.
    /// </summary>
    public void resetValue(float defense = 0, float resistance = 0) {
        movementRatio = 1.0f;
        movement = 0.0f;

        timerRatio = 1.0f;

        moneyMultiplier = 1.0f;

        this.defense = defense;
        this.resistance = resistance;

        textureOffset = baseTextureOffset;

        blockInput = false;

        animationName = string.Empty;

        damageMultiplier = 1.0f;

        damages.Clear();
    }
}
