using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class destroyGrape : MonoBehaviour {

    public Collider grape;

    private void Start()
    {
        //Call LifeCount function
        LifeCount();
    }

    /// <summary>
    /// The grape destroys itself, not the other collider, when an object tagged Old Grape enters
    /// its trigger.
    /// </summary>
    private void OnTriggerEnter(Collider otherGrape)
    {
        //Ensure that only the grapes on the ground with the tag 'old grapes' leave an effect on the bush when collided with it
        if (otherGrape.gameObject.tag == "Old Grape")
        {
            //Destroy grapes that have hit the bush
            Destroy(this.gameObject);
        }
    }

    private void LifeCount()
    {
        StopAllCoroutines();
        StartCoroutine(LifeCount_Coroutine());
    }

    /// <summary>
    /// For its first 0.1 s a new grape keeps its original tag, so other grapes' triggers ignore it
    /// while it spawns.
    /// </summary>
    private IEnumerator LifeCount_Coroutine()
    {
        //Wait 0.1 of a second until grapes are allowed to have an effect on the grape collision
        yield return new WaitForSeconds(0.1f);

        //After 0.1 of a second change the grape's tag to that which is allowed to have an effect on bush grape collisions
        gameObject.tag = "Old Grape";
    }
}
