/*
 * Drives a menu's slide-in and slide-out through two Animator bools and reports when a slide-out
 * has ended. SlideUp disables the screen buttons and shows the background. Both slide-down methods
 * clear SlideFinished and start a coroutine that waits for a slide state to begin and then to end
 * before setting SlideFinished. One of them then unpauses time and hides the background; the other
 * leaves the game paused and shows the background again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpDownSlider : MonoBehaviour {

	private const string SLIDE_UP_STATE = "MenuSlideUp";
	private const string SLIDE_DOWN_STATE = "MenuSlideDown";

	private Animator objectToSlide;
	private Background background;

	/// <summary>
	/// True while layer 0 is in either slide state. The coroutines wait on this becoming true, so
	/// if neither state is ever entered they never finish.
	/// </summary>
	public bool AnimIsPlaying {
		get {
			AnimatorStateInfo stateInfo = objectToSlide.GetCurrentAnimatorStateInfo (0);
			return stateInfo.IsName(SLIDE_UP_STATE) || stateInfo.IsName(SLIDE_DOWN_STATE);
		}
	}

	public bool SlideFinished { get; private set; }

	private void Awake () {
		objectToSlide = GetComponent<Animator>();
		background = FindObjectOfType<Background>();
	}

	public void SlideUp()
	{
		ScreenButtonEnabler.instance.EnableButtons(false);
		background.gameObject.SetActive(true);
		objectToSlide.SetBool ("SlideUp", true);
		objectToSlide.SetBool ("SlideDown", false);
	}

	public void SlideDown()
	{
		ScreenButtonEnabler.instance.EnableButtons(true);
		background.gameObject.SetActive(false);
		SlideFinished = false;
		objectToSlide.SetBool ("SlideDown", true);
		objectToSlide.SetBool ("SlideUp", false);
		StartCoroutine(WaitForAnimationThenPause());
	}

	public void SlideDownKeepPause()
	{
		ScreenButtonEnabler.instance.EnableButtons(false);
		background.gameObject.SetActive(false);
		SlideFinished = false;
		objectToSlide.SetBool ("SlideDown", true);
		objectToSlide.SetBool ("SlideUp", false);
		StartCoroutine(WaitForEndAnim());
	}

	private IEnumerator WaitForEndAnim()
	{
		// Waits for the slide state to start first, because the Animator can still be in its
		// previous state on the frame the bool is set. The while loop alone could then exit at
		// once.
		yield return new WaitUntil(() => AnimIsPlaying);
		while (AnimIsPlaying) { yield return null; }
		SlideFinished = true;
		background.gameObject.SetActive(true);

	}

	private IEnumerator WaitForAnimationThenPause()
	{
		yield return new WaitUntil(() => AnimIsPlaying);
		while (AnimIsPlaying) { yield return null; }
		SlideFinished = true;
		TimeController.instance.PauseTime(false);
		background.gameObject.SetActive(false);
	}
}
