/*
 * Animates a day-night sky from the orbital bodies parented under this object: each frame every
 * body is moved, hidden while its light points upward, and its light is re-aimed at this object.
 * When a sun's X position crosses set thresholds, a coroutine fades its light, a secondary light
 * and the sky gradient, switches the stars and raises the sunrise or sunset event. Awake caches
 * components per child and starts the cycle.
 */
using System.Collections;
using UnityEngine;

public class DayNightController : MonoBehaviour
{
    public delegate void SunriseStarted();
    public static event SunriseStarted OnSunriseStarted;

    public delegate void SunsetEnded();
    public static event SunsetEnded OnSunsetEnded;

    [SerializeField] private Light secondaryLight;
    [SerializeField] private Gradient skyColours;
    [SerializeField] private StarController stars;
    [SerializeField] private Camera secondaryCam;

    private Transform[] orbitalBodies;
    private MoveElliptical[] moveEllipticals;
    private Light[] lights;
    private Renderer[] orbitalRenderers;
    private Renderer[] cloudRenderers;
    private int childCount;

    private float maxIntensity = 1,
                  secondaryMaxIntensity = 1,
                  minIntensity,
                  secondaryMinIntensity = .55f;

    private bool isFirstUpdate = true,
                canInitSunrise = false;

    private const float SUNRISE_VAL = 80,
                        SUNSET_VAL = -85;

    [HideInInspector] public static bool isDay;

    private Camera cam;

    private IEnumerator rotateStarsCo;

    public bool ShouldRotate { get; set; }

    private void Awake()
    {
        cam = Camera.main;
        childCount = transform.childCount;
        orbitalBodies = new Transform[childCount];
        moveEllipticals = new MoveElliptical[childCount];
        lights = new Light[childCount];
        orbitalRenderers = new Renderer[childCount];
        cloudRenderers = new Renderer[childCount];
        // One iterator is kept so StopRotateStars and StartRotateStars act on the same instance,
        // which StopCoroutine finds by reference.
        rotateStarsCo = RotateStars();

        StartNewDayNightCycle();
    }

    public void StartNewDayNightCycle()
    {
        for (int i = 0; i < childCount; i++)
        {
            orbitalBodies[i] = transform.GetChild(i);
            moveEllipticals[i] = orbitalBodies[i].GetComponentInChildren<MoveElliptical>();
            moveEllipticals[i].Reset();
            lights[i] = orbitalBodies[i].GetComponentInChildren<Light>(true);
            orbitalRenderers[i] = orbitalBodies[i].GetComponentInChildren<Renderer>();
            // Index 0 of GetComponentsInChildren is the body's renderer itself, so [1] is the next
            // renderer beneath it; each body needs at least two.
            cloudRenderers[i] = orbitalRenderers[i].GetComponentsInChildren<Renderer>()[1];

            float alphaMultiplier = moveEllipticals[i].alphaMultiplier;
            // Bodies with multiplier 1 or 2 get their light switched off; IsSun treats only 0.5
            // and 1.5 as suns.
            if (alphaMultiplier == 1 || alphaMultiplier == 2)
            {
                lights[i].gameObject.SetActive(false);
            }
        }

        isDay = true;
        Reset();

        // Stopping by name first keeps a single loop running when a new cycle starts while one is
        // active.
        StopCoroutine(nameof(UpdateDayNight));
        StartCoroutine(nameof(UpdateDayNight));
    }

    private void Reset()
    {
        isFirstUpdate = true;
        canInitSunrise = false;
        isDay = true;

        secondaryLight.intensity = secondaryMaxIntensity;
        // Needs at least four children; only the first body's light starts at full, and
        // minIntensity stays 0 because it is never assigned. Gradient position 0 matches full
        // daylight, since the fades evaluate it at 1 minus the sun's intensity.
        lights[0].intensity = maxIntensity;
        lights[1].intensity = minIntensity;
        lights[2].intensity = minIntensity;
        lights[3].intensity = minIntensity;

        Color backgroundColour = skyColours.Evaluate(0);
        cam.backgroundColor = backgroundColour;
        secondaryCam.backgroundColor = backgroundColour;
        RenderSettings.ambientLight = backgroundColour;
    }

    private IEnumerator UpdateDayNight()
    {
        while (true)
        {
            SetSky();
            // Cleared after the first SetSky so the freshly reset positions cannot trigger a
            // sunrise or sunset.
            isFirstUpdate = false;
            yield return null;
        }
    }

    private void SetSky()
    {
        for (int i = 0; i < childCount; i++)
        {
            moveEllipticals[i].MoveBody();

            // Positive when the light points downward, meaning its body is above this object; the
            // forward used here is the one LookAt set on the previous frame.
            float dot = Vector3.Dot(lights[i].transform.forward, Vector3.down);

            orbitalRenderers[i].enabled = dot < 0 ? false : true;
            cloudRenderers[i].enabled = dot < 0 ? false : true;

            UpdateLight(lights[i], moveEllipticals[i], dot);

            lights[i].transform.LookAt(transform);
        }
    }

    private void UpdateLight(Light light, MoveElliptical moveElliptical, float dot)
    {
        // Only a sun above the horizon (dot over 0.15) can switch phase. canInitSunrise is shared
        // by all suns and alternates: X falling to -90 starts a sunset and sets it, then X at 40
        // starts a sunrise and clears it.
        if (dot > .15f && !isFirstUpdate)
        {
            if (IsSun(moveElliptical.alphaMultiplier))
            {
                if (moveElliptical.X < SUNSET_VAL && !canInitSunrise)
                {
                    StartCoroutine(Sunset(light));
                    canInitSunrise = true;
                }

                if (moveElliptical.X > 0 && moveElliptical.X < SUNRISE_VAL && canInitSunrise)
                {
                    StartCoroutine(Sunrise(light));
                    canInitSunrise = false;
                }
            }
        }
    }

    private bool IsSun(float alphaMultiplier)
    {
        return alphaMultiplier == .5f || alphaMultiplier == 1.5f;
    }

    private IEnumerator Sunrise(Light light)
    {
        OnSunriseStarted?.Invoke();
        
        // Going from 0 to 1 in 0.005 steps takes about 200 frames, so the fade length depends on
        // frame rate; the secondary light stays clamped to 0.55–1.
        while (light.intensity < maxIntensity)
        {
            light.intensity += .005f;
            secondaryLight.intensity = Mathf.Clamp(secondaryLight.intensity + .005f, secondaryMinIntensity, secondaryMaxIntensity);

            Color newBackgroundCol = skyColours.Evaluate(1 - light.intensity);

            cam.backgroundColor = newBackgroundCol;
            secondaryCam.backgroundColor = newBackgroundCol;
            RenderSettings.ambientLight = newBackgroundCol;

            yield return null;
        }

        stars.Day();
        isDay = true;
    }

    public void StopRotateStars()
    {
        StopCoroutine(rotateStarsCo);
    }

    public void StartRotateStars()
    {
        if (ShouldRotate)
        {
            StopCoroutine(rotateStarsCo);
            StartCoroutine(rotateStarsCo);
        }
    }
    
    private IEnumerator Sunset(Light light)
    {
        stars.Night();
        StartRotateStars();

        while (light.intensity > minIntensity)
        {
            light.intensity -= .005f;
            secondaryLight.intensity = Mathf.Clamp(secondaryLight.intensity - .005f, secondaryMinIntensity, secondaryMaxIntensity);

            Color newBackgroundCol = skyColours.Evaluate(1 - light.intensity);

            cam.backgroundColor = newBackgroundCol;
            secondaryCam.backgroundColor = newBackgroundCol;
            RenderSettings.ambientLight = newBackgroundCol;

            yield return null;
        }

        isDay = false;
        OnSunsetEnded?.Invoke();
    }

    private IEnumerator RotateStars()
    {
        while (true)
        {
            // One degree per second about local Z on scaled time, so it stops while paused.
            stars.transform.Rotate(0, 0, 1f * Time.deltaTime, Space.Self);
            yield return null;
        }
    }
}
