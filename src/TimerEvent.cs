/*
 * Keeps two registries, fire-once or repeating timers and progress tweens, and advances both in
 * one Update: all timers first, then all tweens, each by real or game-speed-scaled delta.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ticks every TimerEventData and TimerBetweenData once per frame. Each frame works on a copy of
/// the lists, so callbacks may add or remove timers: a removed timer is skipped at once, an added
/// one starts on the next frame.
/// </summary>
public class TimerEvent : Singleton<TimerEvent>
{
    List<TimerEventData> onCompletes = new List<TimerEventData>();
    List<TimerBetweenData> betweens = new List<TimerBetweenData>();

    public void addOnComplete(TimerEventData t)
    {
        if (!onCompletes.Contains(t))
        {
            onCompletes.Add(t);
        }
    }

    public void removeOnComplete(TimerEventData t)
    {
        onCompletes.Remove(t);
    }

    public void addInBetween(TimerBetweenData t)
    {
        if (!betweens.Contains(t))
        {
            betweens.Add(t);
        }
    }

    public void removeBetween(TimerBetweenData t)
    {
        betweens.Remove(t);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        StageManager stage = Singleton<StageManager>.instance;
        // Without a StageManager, game-speed timers run on real time.
        float scaledDt = stage != null ? dt * stage.gameSpeed : dt;

        foreach (TimerEventData t in onCompletes.ToArray())
        {
            // A done one-shot kept in the list stays idle until reset; the Contains check skips
            // timers an earlier callback removed this frame.
            if (t.done || !onCompletes.Contains(t))
            {
                continue;
            }
            t.counter += t.useGameSpeed ? scaledDt : dt;
            if (t.counter < t.when)
            {
                continue;
            }
            if (t.repeat)
            {
                // Keeps the overshoot: when 1 and counter 1.3 leave 0.3. It fires at most once a
                // frame even if counter passed several periods.
                t.counter -= t.when;
            }
            else
            {
                // Marked done before the callback runs, so a callback that calls reset arms it
                // again.
                t.done = true;
                if (t.removeOnComplete)
                {
                    onCompletes.Remove(t);
                }
            }
            if (t.onComplete != null)
            {
                t.onComplete();
            }
        }

        foreach (TimerBetweenData b in betweens.ToArray())
        {
            if (!betweens.Contains(b))
            {
                continue;
            }
            b.counter += b.useGameSpeed ? scaledDt : dt;
            // A zero or negative duration gives progress 1 at once, so between and complete run on
            // the first tick.
            float progress = b.duration > 0f ? Mathf.Clamp01(b.counter / b.duration) : 1f;
            if (b.between != null)
            {
                b.between(progress);
            }
            // A between callback may have removed the tween; then complete does not run.
            if (progress >= 1f && betweens.Contains(b))
            {
                // Removed before complete runs, so complete may add it again.
                betweens.Remove(b);
                if (b.complete != null)
                {
                    b.complete();
                }
            }
        }
    }
}
