using System;

/// <summary>
/// A timer ticked by TimerEvent. counter counts the seconds since it was armed or last fired
/// (scaled by StageManager.gameSpeed when useGameSpeed); once counter reaches when, onComplete
/// runs. A repeating timer then starts its next period; a one-shot timer is removed when
/// removeOnComplete, otherwise it stays idle until reset() arms it again.
/// </summary>
public class TimerEventData
{
    public float when;
    public float counter;
    public Action onComplete;
    public bool repeat;
    public bool useGameSpeed;
    public bool removeOnComplete;
    internal bool done;

    public TimerEventData(float when, Action onComplete, bool repeat, bool useGameSpeed, bool removeOnComplete)
    {
        this.when = when;
        this.onComplete = onComplete;
        this.repeat = repeat;
        this.useGameSpeed = useGameSpeed;
        this.removeOnComplete = removeOnComplete;
    }

    public void reset()
    {
        counter = 0f;
        done = false;
    }
}
