using UnityEngine;

/// <summary>
/// A pooled sound object. With autoRemove it releases itself to the Pool once its clip's length
/// has passed since it was taken from the pool.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioEvent : MonoBehaviour
{
    public bool autoRemove = true;
    float elapsed;

    void OnEnable()
    {
        elapsed = 0f;
    }

    void Update()
    {
        if (!autoRemove)
        {
            return;
        }
        elapsed += Time.deltaTime;
        AudioClip clip = audio.clip;
        if (elapsed >= (clip != null ? clip.length : 0f))
        {
            gameObject.releaseToPool();
        }
    }
}
