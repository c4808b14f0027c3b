/*
 * Shows cloud cover by fading the alpha of the cloud renderer's shared material. Awake makes the
 * material fully transparent. SwitchWeatherEvent stops rain and fades the cloud in. StopCloud,
 * which Clear calls, fades it out. SetCloudSolid jumps straight to opaque. Fades run at fadeSpeed
 * alpha per second, so a full fade takes two seconds.
 */
using System.Collections;
using UnityEngine;

public class Cloud : WeatherEvent
{
    [SerializeField]
    Rain rain;
    [SerializeField]
    Renderer cloudRend;
    Material cloudMaterial;

    float fadeSpeed = .5f;

    protected override void Awake()
    {
        base.Awake();
        weatherType = WeatherTypes.Cloud;
        // sharedMaterial is the material asset itself, so every renderer that uses it fades
        // together.
        cloudMaterial = cloudRend.sharedMaterial;

        Color initCol = cloudMaterial.color;
        cloudMaterial.color = new Color(initCol.r, initCol.g, initCol.b, 0f);
    }

    public override void SwitchWeatherEvent()
    {
        rain.StopRain();
        StartCoroutine("StartWeatherEvent");
    }

    public override IEnumerator StartWeatherEvent()
    {
        // The opposite fade is stopped first so two coroutines do not fight over the alpha; both
        // are started by name so they can be stopped by name.
        StopCoroutine("FadeCloudOut");
        StartCoroutine("FadeCloudIn");
        yield return wfNext;
    }

    public void StopCloud()
    {
        StopCoroutine("FadeCloudIn");
        StartCoroutine("FadeCloudOut");
    }

    IEnumerator FadeCloudIn()
    {
        // The colour is captured once; only alpha changes each frame, and the RGB values stay
        // those from the start.
        Color matCol = cloudMaterial.color;
        while (cloudMaterial.color.a < 1)
        {
            // Example: at 60 fps deltaTime is about 0.0167, so alpha rises about 0.0083 per frame
            // and reaches 1 after about 120 frames; the clamp lands exactly on 1 so the loop ends.
            float newAlpha = Mathf.Clamp(cloudMaterial.color.a + fadeSpeed * Time.deltaTime, 0f, 1f);
            cloudMaterial.color = new Color(matCol.r, matCol.g, matCol.b, newAlpha);
            yield return null;
        }
    }

    IEnumerator FadeCloudOut()
    {
        Color matCol = cloudMaterial.color;
        while (cloudMaterial.color.a > 0)
        {
            // The clamp stops alpha exactly at 0, which ends the loop.
            float newAlpha = Mathf.Clamp(cloudMaterial.color.a - fadeSpeed * Time.deltaTime, 0f, 1f);
            cloudMaterial.color = new Color(matCol.r, matCol.g, matCol.b, newAlpha);
            yield return null;
        }
    }

    public void SetCloudSolid()
    {
        Color initCol = cloudMaterial.color;
        cloudMaterial.color = new Color(initCol.r, initCol.g, initCol.b, 1);
    }

}
