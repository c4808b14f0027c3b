/*
 * Shows a vine's grape bunch using two particle systems, green and purple, with only one active at
 * a time. AddGrapesToVine picks the colour and resets both systems to 30 grapes in their original
 * box. ExpandGrapes and ReduceGrapes switch between 30 and 70 grapes by growing or shrinking that
 * box. Harvesting removes grapes one at a time over a given duration. The grape time can be read
 * and set again, so a saved bunch reappears at the same point.
 */
using System.Collections;
using UnityEngine;

public class GrapeGenerator : MonoBehaviour {

    const int NUM_INITIAL_GRAPES = 30;
    const int NUM_EXPANDED_GRAPES = 70;

    const float X_DIFF = 0.8f;
    const float Z_DIFF = 0.85f;

    [SerializeField]
    ParticleSystem greenGrapeParticles, purpleGrapeParticles;

    Vector3 greenCurrentBoxInitial, purpleCurrentBoxInitial;

    bool isPurple;
    /// <summary>
    /// Holds 30 or 70 outside harvesting. ExpandGrapes and ReduceGrapes act only from the opposite
    /// value, so repeated calls never grow or shrink the box twice.
    /// </summary>
    float numGrapes;

    // - PUBLIC FUNCTIONS -
    void Awake ()
    {
        // store initial box values
        greenCurrentBoxInitial = greenGrapeParticles.shape.box;
        purpleCurrentBoxInitial = purpleGrapeParticles.shape.box;
    }

    public float GetGrapeTime ()
    {
        // Reads the active colour's playback time; SetGrapeTime accepts such a value back.
        return (isPurple ? purpleGrapeParticles.time :  greenGrapeParticles.time);
    }

    public void SetGrapeTime (float grapeTime)
    {
        if (isPurple)
        {
            // A fresh random seed gives a new grape layout. The zero-length simulate comes before
            // the real one, which the coroutine runs a frame later.
            purpleGrapeParticles.randomSeed = ((uint)Random.Range(0, 9999999));
            purpleGrapeParticles.Simulate(0, true, false);
        }
        else
        {
            greenGrapeParticles.randomSeed = ((uint)Random.Range (0, 9999999));
            greenGrapeParticles.Simulate (0, true, false);
        }
        // have to use coroutine as grapeparticles are disabled on load and need to be enabled to simulate
        StartCoroutine(PauseToSimulate(grapeTime));
    }

    IEnumerator PauseToSimulate (float grapeTime)
    {
        yield return null;
        if (isPurple)
        {
            purpleGrapeParticles.Simulate (grapeTime, true, false);
            purpleGrapeParticles.Play ();
        }
        else
        {
            greenGrapeParticles.Simulate (grapeTime, true, false);
            greenGrapeParticles.Play ();
        }
    }

    public void HarvestGrapes (float harvestDuration)
    {
        StartCoroutine (Harvesting(harvestDuration));
    }

    // for threshing (pressing grapes)
    public void RemoveGrapes()
    {
        greenGrapeParticles.gameObject.SetActive(false);
        purpleGrapeParticles.gameObject.SetActive(false);
    }

    // this function reduces grape count over time
    IEnumerator Harvesting (float harvestDuration)
    {
        // Grapes are removed at even intervals: 70 grapes over 14 seconds gives one every 0.2
        // seconds. When numGrapes is 0 the loop body never runs.
        float spacing = harvestDuration / numGrapes;
        // MainModule setters write straight to the particle system, so changing maxParticles on
        // this local copy takes effect.
        var current =  isPurple ? purpleGrapeParticles.main: greenGrapeParticles.main;

        while (numGrapes > 0)
        {
            // The cap is set before the decrement, so the first step keeps the full count and the
            // last step sets it to 1. After that, both systems are switched off.
            current.maxParticles = (int)numGrapes;
            numGrapes--;
            yield return new WaitForSeconds(spacing);
        }

        // turn off grapes
        greenGrapeParticles.gameObject.SetActive(false);
        purpleGrapeParticles.gameObject.SetActive(false);
    }

    public void AddGrapesToVine (bool grapeIsPurple)
    {
        isPurple = grapeIsPurple;

        greenGrapeParticles.gameObject.SetActive(!isPurple);
        purpleGrapeParticles.gameObject.SetActive(isPurple);

        // Both systems are reset, not just the visible one, so a later colour switch starts from
        // the original box and 30 grapes.
        numGrapes = NUM_INITIAL_GRAPES;

        // use shape box to add grapes
        // reset to starting values
        var shape = greenGrapeParticles.shape;
        shape.box = greenCurrentBoxInitial;
        var main = greenGrapeParticles.main;
        main.maxParticles = NUM_INITIAL_GRAPES;

        shape = purpleGrapeParticles.shape;
        shape.box = purpleCurrentBoxInitial;
        main = purpleGrapeParticles.main;
        main.maxParticles = NUM_INITIAL_GRAPES;
    }

    public void ExpandGrapes ()
    {
        if(numGrapes == NUM_INITIAL_GRAPES)
        {
            numGrapes = NUM_EXPANDED_GRAPES;

            var shape = greenGrapeParticles.shape;
            var temp = shape.box;
            // The box grows by 0.8 on x and 0.85 on z. ReduceGrapes subtracts the same amounts, so
            // alternating calls return to the starting size.
            shape.box = new Vector3 (temp.x + X_DIFF, temp.y, temp.z + Z_DIFF);

            var main = greenGrapeParticles.main;
            main.maxParticles = NUM_EXPANDED_GRAPES;

            shape = purpleGrapeParticles.shape;
            temp = shape.box;
            shape.box = new Vector3 (temp.x + X_DIFF, temp.y, temp.z + Z_DIFF);
            main = purpleGrapeParticles.main;
            main.maxParticles = NUM_EXPANDED_GRAPES;
        }
    }

    public void ReduceGrapes ()
    {
        if (numGrapes == NUM_EXPANDED_GRAPES)
        {
            numGrapes = NUM_INITIAL_GRAPES;

            var shape = greenGrapeParticles.shape;
            var temp = shape.box;
            shape.box = new Vector3 (temp.x - X_DIFF, temp.y, temp.z - Z_DIFF);
            var main = greenGrapeParticles.main;
            main.maxParticles = NUM_INITIAL_GRAPES;

            shape = purpleGrapeParticles.shape;
            temp = shape.box;
            shape.box = new Vector3 (temp.x - X_DIFF, temp.y, temp.z - Z_DIFF);
            main = purpleGrapeParticles.main;
            main.maxParticles = NUM_INITIAL_GRAPES;
        }
    }
    // - END PUBLIC FUNCTIONS -
}
