/*
 * Controls a bottom menu's Animator with three bool parameters. Each slide method sets its own
 * bool to true and clears the other two, so after any call only one transition is requested.
 * AnimIsPlaying reports whether any of the three slide states is current.
 */
using UnityEngine;

public class MenuSliderBottomStarter : MonoBehaviour {

	// Private
    private Animator objectToSlide;

	public bool AnimIsPlaying {
		get {
			AnimatorStateInfo stateInfo = objectToSlide.GetCurrentAnimatorStateInfo(0);
			// Logs on every read, so polling this property in a loop prints once per frame.
			print("state? " + stateInfo.IsName("SlideUp") + ", " + stateInfo.IsName("SlideDown") + ", " + stateInfo.IsName("SlideCentreToLeft"));
			return stateInfo.IsName("SlideUp") ||
				stateInfo.IsName("SlideDown") ||
				stateInfo.IsName("SlideCentreToLeft");
		}
	}

	private void Awake () {
        objectToSlide = GetComponent<Animator>();
	}

	public void SlideUp () {
		objectToSlide.SetBool("SlideUp", true);
		objectToSlide.SetBool("SlideDown", false);
		objectToSlide.SetBool("SlideCentreToLeft", false);
	}

	public void SlideDown () {
		objectToSlide.SetBool("SlideDown", true);
		objectToSlide.SetBool("SlideUp", false);
		objectToSlide.SetBool("SlideCentreToLeft", false);
	}

	public void SlideCentreToLeft () {
		objectToSlide.SetBool("SlideCentreToLeft", true);
		objectToSlide.SetBool("SlideDown", false);
		objectToSlide.SetBool("SlideUp", false);
	}
}
