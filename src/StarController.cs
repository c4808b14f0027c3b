/*
 * Shows a star particle system only at night. Day stops the particles and deactivates the object;
 * Night reactivates it and plays them. Awake pre-simulates one second so the stars are already
 * spread across the sky, and Start hides them.
 */
using System.Collections;
using UnityEngine;

public class StarController : MonoBehaviour
{
    private ParticleSystem stars;

    private float starSpeed = 1.0f;

    private void Awake()
    {
        stars = GetComponent<ParticleSystem>();

        stars.Simulate(1.0f);
    }

    private void Start()
    {
        Day();
    }

    private IEnumerator RotateStars()
    {
        while (true)
        {
            transform.Rotate(0, 0, starSpeed * Time.deltaTime, Space.Self);
            yield return null;
        }
    }

    public void Day()
    {
        stars.Stop();
        gameObject.SetActive(false);
    }

    public void Night()
    {
        gameObject.SetActive(true);
        stars.Play();
    }
}
