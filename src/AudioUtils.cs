using System.Collections;
using UnityEngine;

/// <summary>
/// Volume fades for looping ambience, run as coroutines by the weather events. Each step is one
/// frame, so a step of 0.01 fades a full volume in 100 frames.
/// </summary>
public static class AudioUtils
{
    private const float FULL_VOLUME = 1f;
    private const float FADE_STEP = 0.01f;

    /// <summary>
    /// Starts the clip silent and raises it to full volume.
    /// </summary>
    public static IEnumerator FadeClipIn(AudioSource source)
    {
        source.volume = 0f;
        source.Play();
        while (source.volume < FULL_VOLUME)
        {
            source.volume = Mathf.Clamp(source.volume + FADE_STEP, 0f, FULL_VOLUME);
            yield return null;
        }
    }

    /// <summary>
    /// Lowers the clip by rate each frame and stops it once silent.
    /// </summary>
    public static IEnumerator FadeClipOut(AudioSource source, float rate = FADE_STEP)
    {
        while (source.volume > 0f)
        {
            source.volume = Mathf.Clamp(source.volume - rate, 0f, FULL_VOLUME);
            yield return null;
        }
        source.Stop();
    }

    /// <summary>
    /// Cross-fades: fadeIn starts silent and rises while fadeOut falls, and fadeOut stops once
    /// silent.
    /// </summary>
    public static IEnumerator SwitchClips(AudioSource fadeIn, AudioSource fadeOut)
    {
        fadeIn.volume = 0f;
        fadeIn.Play();
        while (fadeIn.volume < FULL_VOLUME || fadeOut.volume > 0f)
        {
            fadeIn.volume = Mathf.Clamp(fadeIn.volume + FADE_STEP, 0f, FULL_VOLUME);
            fadeOut.volume = Mathf.Clamp(fadeOut.volume - FADE_STEP, 0f, FULL_VOLUME);
            yield return null;
        }
        fadeOut.Stop();
    }
}
