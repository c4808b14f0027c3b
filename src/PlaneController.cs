using UnityEngine;
using System.Collections;

public class PlaneController : MonoBehaviour
{
    /// <summary>
    /// Guards against starting a second flight while one is still running.
    /// </summary>
    private bool planeIsFlying;
    private Vector3 startPosition = new Vector3(-90, 8, 50);
    private Vector3 endPosition = new Vector3(90, 8, 50);
    public float val = 50;  // speed of plane flying

    private void OnEnable()
    {
        TimeController.OnMonthChanged += CheckFlyPlane;
    }

    private void OnDisable()
    {
        TimeController.OnMonthChanged -= CheckFlyPlane;
    }

    /* Check the weather in the summer, a lot of the time air flights don't occur when heavy winds or poor visibility */
    private void CheckFlyPlane(Months month)
    {
        Seasons season = TimeController.instance.currentSeason;
        // A flight is attempted only in winter and summer, with about a one in three chance at
        // each month change.
        if (season == Seasons.Winter || season == Seasons.Summer)
        {
            if (!planeIsFlying && Random.value > 0.66f)
            {
                planeIsFlying = true;
                transform.localPosition = startPosition;
                StartCoroutine(MovePlane());
            }
        }
    }

    /// <summary>
    /// Moves the plane along x at val units per second. The flight ends once x reaches the end
    /// position; with the default 50, the 180-unit path takes about 3.6 seconds.
    /// </summary>
    private IEnumerator MovePlane()
    {
        while (transform.localPosition.x < endPosition.x)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, endPosition, val * Time.deltaTime);
            yield return null;
        }
        planeIsFlying = false;
    }

}
