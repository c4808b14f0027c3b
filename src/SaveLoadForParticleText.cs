using UnityEngine;

public class SaveLoadForParticleText : MonoBehaviour {

    /// <summary>
    /// Keeps the private prefab reference assignable in the inspector.
    /// </summary>
    [SerializeField]
    //GameObject to hold the prefab so that it can be instantiate (do not want in Utility Library)
    GameObject aPrefab;

}
