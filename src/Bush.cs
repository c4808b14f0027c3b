using UnityEngine;

public class Bush : MonoBehaviour {

	/// <summary>
	/// Only tagged old leaves are removed; any other collider entering the trigger is ignored.
	/// </summary>
	void OnTriggerEnter(Collider leaf)
    {
        //Get leaves falling from the trees
        if (leaf.gameObject.tag == "Old Leaf")
        {
            //Destroy leaf 2 seconds after it has touched the bush's trigger
            Destroy(leaf.gameObject, 2);
        }
    }
}
