/*
 * Logs the version text held by this object's Text component on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionTracker : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        Text text = GetComponent<Text>();
        print("TERROIR Version: " + text.text);
	}
}
