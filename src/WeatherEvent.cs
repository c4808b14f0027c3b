/*
 * Base for the Clear, Cloud and Rain events. It creates a shared ten-second wait, gathers the
 * child AudioSources, and pauses or resumes them whenever TimeController toggles pause. The
 * subscription lives only between OnEnable and OnDisable.
 */
using System.Collections;
using UnityEngine;

public abstract class WeatherEvent : MonoBehaviour
{
    [HideInInspector]
    public int yearsCount;
    [HideInInspector]
    public WeatherTypes weatherType;
    [HideInInspector]
    public WaitForSeconds wfNext;

    [SerializeField]
    protected AudioSource[] audioSources;

    public abstract IEnumerator StartWeatherEvent();


    public abstract void SwitchWeatherEvent();

    protected virtual void Awake()
    {
        // A single WaitForSeconds is reused by the subclasses instead of allocating a new one on
        // each call.
        wfNext = new WaitForSeconds(10f);
        // This replaces the serialized array with every AudioSource on this object and its
        // children, in hierarchy order, which the subclasses' indexes 0 and 1 depend on.
        audioSources = GetComponentsInChildren<AudioSource>();
    }

    private void OnEnable()
    {
        TimeController.OnPauseToggled += ToggleAudio;
    }
    private void OnDisable()
    {
        // Unsubscribing stops the static event from calling this component after it is disabled or
        // destroyed.
        TimeController.OnPauseToggled -= ToggleAudio;
    }

    private void ToggleAudio(bool paused)
    {
        if (paused)
        {
            foreach (AudioSource audioSource in audioSources)
            {
                audioSource.Pause();
            }
        }
        else
        {
            foreach (AudioSource audioSource in audioSources)
            {
                audioSource.UnPause();
            }
        }
    }
}
