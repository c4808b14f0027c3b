/*
 * Plays clear weather. It fades in the day clip (audioSources[0]) or the night clip
 * (audioSources[1]) according to DayNightController.isDay, and it starts a watcher that swaps
 * clips once when day turns to night or night turns to day. StartWeatherEvent fades the cloud
 * layer out at once, waits just under ten seconds, then stops both watchers and fades both clips
 * out.
 */
using System.Collections;
using UnityEngine;

public class Clear : WeatherEvent
{
    [SerializeField]
    Cloud cloud;
    [SerializeField]
    DayNightController dayNightController;

    protected override void Awake()
    {
        base.Awake();
        weatherType = WeatherTypes.Clear;
    }

    public override void SwitchWeatherEvent()
    {
        if (DayNightController.isDay)
        {
            StartCoroutine(AudioUtils.FadeClipIn(audioSources[0]));
            // The watchers are started by name because StopCoroutine(string) can only stop
            // coroutines that were started with a string.
            StartCoroutine("CheckNightChange");
        }
        else
        {
            StartCoroutine(AudioUtils.FadeClipIn(audioSources[1]));
            StartCoroutine("CheckDayChange");
        }

        StartCoroutine("StartWeatherEvent");
    }

    IEnumerator CheckNightChange()
    {
        while (DayNightController.isDay)
        {
            yield return null;
        }
        // The watcher ends after one swap and does not watch for the next change back.
        StartCoroutine(AudioUtils.SwitchClips(audioSources[1], audioSources[0]));
    }

    IEnumerator CheckDayChange()
    {
        while (!DayNightController.isDay)
        {
            yield return null;
        }
        StartCoroutine(AudioUtils.SwitchClips(audioSources[0], audioSources[1]));
    }
    public override IEnumerator StartWeatherEvent()
    {
        cloud.StopCloud();
        yield return new WaitForSeconds(9.950249f);

        // Both watchers are stopped and both clips faded, whichever one was playing.
        StopCoroutine("CheckDayChange");
        StopCoroutine("CheckNightChange");
        StartCoroutine(AudioUtils.FadeClipOut(audioSources[0]));
        StartCoroutine(AudioUtils.FadeClipOut(audioSources[1]));
    }
}
