using System;

/// <summary>
/// A tween ticked by TimerEvent: between(progress 0..1) runs every tick for duration seconds
/// (scaled by StageManager.gameSpeed when useGameSpeed), then complete runs once and it is removed.
/// </summary>
public class TimerBetweenData
{
    public float duration;
    public float counter;
    public Action<float> between;
    public Action complete;
    public bool useGameSpeed;

    public TimerBetweenData(float duration, Action<float> between, Action complete, bool useGameSpeed)
    {
        this.duration = duration;
        this.between = between;
        this.complete = complete;
        this.useGameSpeed = useGameSpeed;
    }
}
