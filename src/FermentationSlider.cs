/*
 * Drives a fermentation panel's Animator through two bool parameters, set opposite each other so
 * only one slide transition is requested at a time. After a slide to the left, a coroutine waits
 * until neither slide state is current and then jumps straight to the idle state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FermentationSlider : MonoBehaviour {

	// Private
    private Animator objectToSlide;
	private const string IDLE_STATE = "IdleFermentation";
	private const string SLIDE_CENTRE_STATE = "SlideRightToCentre";
	private const string SLIDE_LEFT_STATE = "SlideCentreToLeft";

	public bool AnimIsPlaying {
		get {
			AnimatorStateInfo stateInfo = objectToSlide.GetCurrentAnimatorStateInfo(0);
			return stateInfo.IsName(SLIDE_CENTRE_STATE) ||
				stateInfo.IsName(SLIDE_LEFT_STATE);
		}
	}

	private void Awake () {
        objectToSlide = GetComponent<Animator>();
	}

	public void SlideToLeft () {
		objectToSlide.SetBool("SlideToLeft", true);
		objectToSlide.SetBool("SlideToCentre", false);
		StartCoroutine(WaitToSetIdle());
	}

	public void SlideToCentre () {
		objectToSlide.SetBool("SlideToCentre", true);
		objectToSlide.SetBool("SlideToLeft", false);
	}

	private IEnumerator WaitToSetIdle () {
		// Checks once per frame. The state names must match the Animator's state names exactly.
		while (AnimIsPlaying) {
			yield return null;
		}
		objectToSlide.Play(IDLE_STATE);
	}
}
