using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeafSpawnerScript : MonoBehaviour {

    public GameObject leaf;

    public Transform spawner;

    private int randomSprouts;

    private float timeBetween;

    private float x, y, z;

    // Use this for initialization
    void Awake () {
        StartSprouting();
    }

    public void StartSprouting()
    {
        StopAllCoroutines();
        StartCoroutine(Sprout_Coroutine());
    }

    /// <summary>
    /// Range excludes 60 and the loop runs while the count is at least zero, so 41 to 60 leaves
    /// fall.
    /// </summary>
    private IEnumerator Sprout_Coroutine()
    {
        //Randomize the number of leaves that fall between 40 and 60
        randomSprouts = UnityEngine.Random.Range(40, 60);

        //While loop - if the number of leaves falling is still higher than 0...
        while (randomSprouts >= 0)
        {
            //Set random value between 0.2s and 1s for how long to wait until spawning next leaf
            timeBetween = UnityEngine.Random.Range(0.2f, 1f);

            //Create random float between -4.9 and 4.9 for how far apart leaves can spawn from each other (plust the spawner's original position so that the leaf spawns in the right area)
            x = UnityEngine.Random.Range(-4.9f, 4.9f) + spawner.position.x;

            //Create random float between 0.6 and 1.85 so that leaves only spawn at the same height (plust the spawner's original position so that the leaf spawns in the right area)
            y = UnityEngine.Random.Range(0.6f, 1.85f) + spawner.position.y;

            //Use a fixed offset of -0.2 so that all leaves spawn at the same z position (plust the spawner's original position so that the leaf spawns in the right area)
            z = -0.2f + spawner.position.z;

            // The position is chosen before the wait, so it uses where the spawner was, not where
            // it is when the leaf appears.
            Vector3 position = new Vector3(x, y, z);

            //Wait random time according to timeBetween
            yield return new WaitForSeconds(timeBetween);

            //Create new leaf based on supplied position, using an identity rotation for the leaf
            Instantiate(leaf, position, Quaternion.identity);

            // Each wait is 0.2 to 1 s, so a whole run lasts between about 8.2 s and 60 s.
            randomSprouts--;

        }
    }
}
