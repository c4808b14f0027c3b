using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ActionProgressBar : MonoBehaviour {

	[HideInInspector]
	public float progressBarStartVal;
	private bool notificationActive;
	private Transform mainCam;
	private Slider progressBar;

	// Use this for initialization
	void Awake () {
		progressBar = gameObject.GetComponent<Slider>();
		mainCam = Camera.main.transform;
		// The bar starts hidden and only shows once a start method is called.
		gameObject.SetActive(false);
	}

	public void StartProgressBar(float lengthTime){

		gameObject.SetActive(true);
		notificationActive = true;
		StartCoroutine (UpdateProgressBar (lengthTime));

		
	}//end StartProgressBar();
	public void RestartProgressBar (float lengthTime, float savedValue) {
		gameObject.SetActive(true);
		notificationActive = true;
		// Resuming from a saved value means the bar fills in less than lengthTime, since the rate
		// below stays the same.
		progressBar.value = savedValue;
		StartCoroutine (UpdateProgressBar (lengthTime));
	}
	IEnumerator UpdateProgressBar(float lengthTime){
		// With lengthTime 4 the value rises 0.25 per second, reaching 1 after four seconds on a 0
		// to 1 slider.
		float newInc = 1.0f / lengthTime;
		for (float t = 0f; t < lengthTime; t += Time.deltaTime) {
			progressBar.value = progressBar.value + (newInc * Time.deltaTime);

			//used for pausing an interrupted ability charge and restarting it again from the where it left off
			progressBarStartVal = progressBar.value;

			// Once the value reaches 1 the remaining iterations run without yielding in the same
			// frame, so the bar resets and hides right away.
			if (progressBar.value < 1){
				yield return null;
			}
		} //end for loop
		progressBarStartVal = 0f;
		progressBar.value = 0f;
		notificationActive = false;
		gameObject.SetActive(false);
	}//end UpdateProgressBar();

// Update is called once per frame
void Update () {
		if (notificationActive) {
			NotificationFaceCamera ();
		
		} //end if
	} //end Update()


void NotificationFaceCamera (){

		//make it face the camera
		transform.LookAt(transform.position + mainCam.rotation * Vector3.forward, mainCam.rotation * Vector3.up);
}
} //end ActionProgressBar
