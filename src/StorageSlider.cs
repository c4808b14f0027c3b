/*
 * Slides the storage menu to the centre or down through two Animator bools set opposite each
 * other. SlideDown also starts a coroutine that checks once per frame until no slide state is
 * current and then forces the idle state. StorageManager polls the same AnimIsPlaying to time its
 * own follow-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorageSlider : MonoBehaviour {

	// Private
    private Animator objectToSlide;
	/// <summary>
	/// The state that the coroutine jumps to once the slide down has ended.
	/// </summary>
	private const string IDLE_STATE = "IdleFermentation";
	private const string SLIDE_CENTRE_STATE = "SlideRightToCentre";
	private const string SLIDE_DOWN_STATE = "MenuSlideDown";

	/// <summary>
	/// Only the slide-down and the centre slide count as playing.
	/// </summary>
	public bool AnimIsPlaying {
		get {
			AnimatorStateInfo stateInfo = objectToSlide.GetCurrentAnimatorStateInfo(0);
			return stateInfo.IsName(SLIDE_CENTRE_STATE) ||
				stateInfo.IsName(SLIDE_DOWN_STATE);
		}
	}

	private void Awake () {
        objectToSlide = GetComponent<Animator>();
	}

	public void SlideDown () {
		objectToSlide.SetBool("SlideDown", true);
		objectToSlide.SetBool("SlideToCentre", false);
		StartCoroutine(WaitToSetIdle());
	}

	public void SlideToCentre () {
		objectToSlide.SetBool("SlideToCentre", true);
		objectToSlide.SetBool("SlideDown", false);
	}

	private IEnumerator WaitToSetIdle () {
		while (AnimIsPlaying) {
			yield return null;
		}
		objectToSlide.Play(IDLE_STATE);
	}
}
