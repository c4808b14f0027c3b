using UnityEngine;

public class fishMovement : MonoBehaviour {

    public float speed;
    public float swimBackRadius;
    private float rotY, turn, posX, posZ;

    //Default value for the fish speed
    private float quick = 1f;

    /// <summary>
    /// Each exit restarts the turn, which lasts 2 to 4 s at speed degrees per second. For example,
    /// speed 30 for 3 s gives 90 degrees.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        //When a fish leaves the pagoda, set a random value for the angle it needs to turn in degrees, and then set the turn variable to zero
        rotY = UnityEngine.Random.Range(2f, 4f);
        turn = 0f;
    }
    /// <summary>
    /// Travel is along the negative forward axis at quick units per second.
    /// </summary>
    private void Update()
    {
        //Fish moves forward
        transform.position += -transform.forward * Time.deltaTime * quick;

        // 'turn' combined with 'rotY' gets fish turning, when 'turn' hits 'rotY' fish stops turning 
        if (turn < rotY)
        {
            turn += Time.deltaTime;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x,
            transform.eulerAngles.y + Time.deltaTime * speed, 90);
        }

        //Get fish's local position (local cause the lake is on the tile & can move around)
        posX = transform.localPosition.x;
        posZ = transform.localPosition.z;

        //Get the distance of the fish from the lake & if the fish is further back than estipulated then change 'quick' (speed) & get fish to make a u-turn, once, until it has slowed down again
        if (posX * posX + posZ * posZ > swimBackRadius * swimBackRadius && quick <= 1)
        {
            // The quick <= 1 check allows one 100 degree u-turn per excursion. Quick jumps to 5
            // and decays by 2 per second, so about 2 s pass before another u-turn.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 100, 90);
            quick = 5f;
        }

        //Decrease time which the fish swims back faster 
        if (quick > 1)
        {
            // The last step can take quick slightly below 1; the check above still counts that as
            // normal speed.
            quick -= Time.deltaTime * 2;
        }
    }
}
