using UnityEngine;

public class RandomAnimationSpeed : MonoBehaviour {

    Animator anim;

    public float min;

    public float max;

    /// <summary>
    /// Start overwrites any inspector values of min and max, so speed always lands between 0.5 and
    /// 1.5.
    /// </summary>
    private void Start()
    {

        //Set minimum and maximum speed
        min = 0.5f;
        max = 1.5f;

        //Randomize animation speed
        GenerateRandomAnimationSpeed();
    }

    private void GenerateRandomAnimationSpeed()
    {
        //Get animator
        anim = this.GetComponent<Animator>();

        //Give a random value for animation speed for the particular fish
        anim.speed = UnityEngine.Random.Range(min, max);
    }
}
