/*
 * Moves a panel's Animator between sliding from right to centre and from centre to left, setting
 * one bool and clearing the other so only one transition is requested.
 */
using UnityEngine;

public class MenuSliderRightStarter : MonoBehaviour {

    private Animator objectToSlide;

    private void Awake () {
        objectToSlide = GetComponent<Animator>();
    }

	public void SlideCentreToLeft () {
		objectToSlide.SetBool("SlideCentreToLeft", true);
		objectToSlide.SetBool("SlideRightToCentre", false);
	}

	public void SlideRightToCentre () {
		objectToSlide.SetBool("SlideRightToCentre", true);
		objectToSlide.SetBool("SlideCentreToLeft", false);
	}
}
