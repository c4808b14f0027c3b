/*
 * Slides the pressing menu up, or off to the left, through two Animator bools set opposite each
 * other. After a slide to the left it waits for the slide state to end and then forces the idle
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PressingSlider : MonoBehaviour {

	// Private
    private Animator objectToSlide;
	private const string IDLE_STATE = "MenuIdle";
	private const string SLIDE_UP_STATE = "MenuSlideUp";
	private const string SLIDE_LEFT_STATE = "SlideCentreToLeft";

	public bool AnimIsPlaying {
		get {
			AnimatorStateInfo stateInfo = objectToSlide.GetCurrentAnimatorStateInfo(0);
			return stateInfo.IsName(SLIDE_UP_STATE) ||
				stateInfo.IsName(SLIDE_LEFT_STATE);
		}
	}

	private void Awake () {
        objectToSlide = GetComponent<Animator>();
	}

	public void SlideUp () {
		objectToSlide.SetBool("SlideUp", true);
		// SLIDE_LEFT_STATE is used both as a state name and as the name of the Animator bool
		// parameter.
		objectToSlide.SetBool(SLIDE_LEFT_STATE, false);
	}

	public void SlideLeft () {
		objectToSlide.SetBool(SLIDE_LEFT_STATE, true);
		objectToSlide.SetBool("SlideUp", false);
		StartCoroutine(WaitToSetIdle());
	}

	private IEnumerator WaitToSetIdle () {
		while (AnimIsPlaying) {
			yield return null;
		}
		objectToSlide.Play(IDLE_STATE);
	}
}
