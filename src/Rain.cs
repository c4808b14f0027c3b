/*
 * Plays rain by fading in the ambient clip and starting only those rain particle systems whose
 * parent cloud mesh renderer is enabled. rainClouds is filled in Awake so that it matches rains
 * index by index. StopRain, which Cloud calls, fades the clip out and stops every particle system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rain : WeatherEvent
{
    [SerializeField]
    private ParticleSystem[] rains;

    private List<MeshRenderer> rainClouds;

    protected override void Awake()
    {
        base.Awake();
        weatherType = WeatherTypes.Rain;

        rainClouds = new List<MeshRenderer>();
        foreach (ParticleSystem ps in rains)
        {
            // GetComponentInParent checks the particle system's own object first, then its
            // parents; entry i belongs to rains[i].
            rainClouds.Add(ps.GetComponentInParent<MeshRenderer>());
        }

    }

    public override void SwitchWeatherEvent()
    {
        StartCoroutine("StartWeatherEvent");
    }

    public override IEnumerator StartWeatherEvent()
    {
        StartCoroutine(AudioUtils.FadeClipIn(audioSources[0]));

        for (int i = 0; i < rainClouds.Count; i++)
        {
            ParticleSystem ps = rains[i];
            // Renderer visibility is read only once, when the rain starts.
            if (rainClouds[i].enabled)
            {
                ps.Play();
            }
            else
            {
                ps.Stop();
            }
        }
        yield return wfNext;
    }

    public void StopRain()
    {
        StartCoroutine(AudioUtils.FadeClipOut(audioSources[0], 0.05f));
        foreach (ParticleSystem ps in rains)
        {
            ps.Stop();
        }
    }
}
