using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrapeSpawner : MonoBehaviour {

    //The spawner objects that will be a child of a rotating parent with wind effect; if you don't have a spawner object as a child of a rotating parent, any leaves created will not have the wind effect
    public GameObject grape;

    public Transform spawner;

    private int sprouts;

    //The default time un-between spawns is set to 10. Public means this value can be changed through the inspector
    public float timeBetween = 10;

    private float x, y, z;

    // Use this for initialization
    void Awake()
    {
        StartSprouting();
    }

    /// <summary>
    /// Stops any running sequence first, so a restart always drops a fresh 15 grapes.
    /// </summary>
    public void StartSprouting()
    {
        StopAllCoroutines();
        StartCoroutine(Sprout_Coroutine());
    }

    private IEnumerator Sprout_Coroutine()
    {
        //Set 15 as the number of grapes that will drop
        sprouts = 15;

        //While loop - while the value of sprouts is above zero...
        while (sprouts > 0)
        {
            //Create random float between -4.9 and 5.2 for how far apart grapes can spawn from each other (plust the spawner's original position so that the grape spawns in the right area)
            x = UnityEngine.Random.Range(-4.9f, 5.2f) + spawner.position.x;

            //Create random float between 1.1 and 2.1 so that grapes only spawn at the same height (plust the spawner's original position so that the grape spawns in the right area)
            y = UnityEngine.Random.Range(1.1f, 2.1f) + spawner.position.y;

            //Create random float between -0.4 and -0.31 so that all grapes spawn at the same z position (plust the spawner's original position so that the grape spawns in the right area)
            z = UnityEngine.Random.Range(-0.4f, -0.31f) + spawner.position.z;

            // y is offset by the spawner here as well, so grapes spawn 1.1 to 2.1 above it. The
            // position is fixed before the wait.
            Vector3 position = new Vector3(x, y, z);

            //Wait x timeBetween (timeBetween is public and can be changed in the inspector)
            yield return new WaitForSeconds(timeBetween);

            //Create new grape based on supplied position, using an identity rotation for the grapee
            Instantiate(grape, position, Quaternion.identity);

            // Every grape, including the first, waits timeBetween. At the default 10 s, 15 grapes
            // take 150 s; an inspector change applies from the next wait.
            sprouts--;
        }
    }
}
