using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BushLeafSpawner : MonoBehaviour {

    //The spawner objects that will be a child of a rotating parent with wind effect; if you don't have a spawner object as a child of a rotating parent, any leaves created will not have the wind effect
    public GameObject leaf;

    public Transform spawner;

    private int randomSprouts;

    private float timeBetween;

    private float x, y, z;

    // Use this for initialization
    void Awake () {
        StartSprouting();
    }

    /// <summary>
    /// Stops any running sequence first, so repeated calls never run two sprout sequences at once.
    /// </summary>
    public void StartSprouting()
    {
        StopAllCoroutines();
        StartCoroutine(Sprout_Coroutine());
    }

    /// <summary>
    /// Integer Random.Range excludes its maximum, so each run drops 10 to 14 leaves.
    /// </summary>
    private IEnumerator Sprout_Coroutine()
    {
        //Randomize the number of leaves that fall between 10 and 15
        randomSprouts = UnityEngine.Random.Range(10, 15);

        //Set minimum time to spawn a leaf + create closer spawns (stop spawns at the beginning)
        timeBetween = 4f;

        //While loop - if the number of leaves falling is still higher than 0...
        while (randomSprouts > 0)
        {
            //Create random float between -4.9 and 5.2 for how far apart leaves can spawn from each other (plust the spawner's original position so that the leaf spawns in the right area)
            x = UnityEngine.Random.Range(-4.9f, 5.2f) + spawner.position.x;

            //Create random float between 1.1 and 2.1 so that leaves only spawn at the same height
            y = UnityEngine.Random.Range(1.1f, 2.1f);

            //Create random float between -0.4 and -0.25 so that all leaves spawn at the same z position (plust the spawner's original position so that the leaf spawns in the right area)
            z = UnityEngine.Random.Range(-0.4f, -0.25f) + spawner.position.z;

            // y carries no spawner offset, so leaves appear at world height 1.1 to 2.1 wherever
            // the spawner is. The position is picked before the wait, so later spawner movement is
            // not reflected.
            Vector3 position = new Vector3(x, y, z);

            //Wait according to timeBetween
            yield return new WaitForSeconds(timeBetween);

            //Create new leaf based on supplied position, using an identity rotation for the leaf
            Instantiate(leaf, position, Quaternion.identity);

            // The first leaf appears after 4 s and each later one 0.5 s apart. For example, 12
            // leaves take 4 + 11 × 0.5 = 9.5 s.
            randomSprouts--;

            //Shorten the wait once the initial delay has passed
            timeBetween = 0.5f;
        }
    }
}
