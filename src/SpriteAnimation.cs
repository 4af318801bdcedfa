using UnityEngine;

[RequireComponent(typeof(exSpriteAnimation))]
public class SpriteAnimation : MonoBehaviour
{
    exSpriteAnimation anim;
    exSpriteAnimState animState;

    private float _speedMultiplier = 1;
    public float speedMultiplier
    {
        get { return _speedMultiplier; }
        set {
            // Speed is recalculated only when the multiplier actually changes.
            if(_speedMultiplier != value)
            {
                _speedMultiplier = value;
                calculateSpeed();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<exSpriteAnimation>();

        // Add to animation manager so that if update engine time scale it also
        // change speed in here
        SpriteAnimationManager.instance.anims.Add(this);
    }

    // Update is called once per frame
    void Update()
    {
        exSpriteAnimState current = anim.GetCurrentAnimation();

        // A different clip gives a different state, so speed is reapplied whenever the playing
        // clip switches.
        if (current != animState)
        {
            animState = current;
            calculateSpeed();
        }
    }

    public void calculateSpeed()
    {
        // Final speed is multiplier times game speed, e.g. 0.5 × 2 = 1.
        if (animState != null)
            animState.speed = speedMultiplier * StageManager.instance.gameSpeed;
    }
}
