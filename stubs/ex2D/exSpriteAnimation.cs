// Stand-in for the ex2D sprite plug-in's exSpriteAnimation (no plug-in here): clip timing and end messages, no frames.
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
    public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
    public exSpriteAnimClip defaultAnimation;

    [System.NonSerialized]
    private exSpriteAnimState current;

    public void PlayDefault()
    {
        if (defaultAnimation != null)
            current = new exSpriteAnimState(defaultAnimation);
    }

    /// <summary>Plays the clip called name from its start; an unknown name does nothing.</summary>
    public void Play(string name)
    {
        exSpriteAnimClip clip = animations.Find(c => c != null && c.name == name);
        if (clip != null)
            current = new exSpriteAnimState(clip);
    }

    public void Stop()
    {
        current = null;
    }

    /// <summary>The playing state, or null when stopped.</summary>
    public exSpriteAnimState GetCurrentAnimation()
    {
        return current;
    }

    void Update()
    {
        if (current == null)
            return;
        exSpriteAnimState state = current;
        state.time += Time.deltaTime * state.speed;
        if (state.time < state.clip.length)
            return;
        if (state.clip.wrapMode == exSpriteAnimClip.WrapMode.Loop)
        {
            state.time = state.clip.length > 0f ? state.time % state.clip.length : 0f;
            return;
        }
        Stop();
        if (!string.IsNullOrEmpty(state.clip.stopMessage))
            gameObject.SendMessage(state.clip.stopMessage);
    }
}
