/*
 * Closes the storage menu when Done is pressed. It slides the menu down, waits for the slide
 * animation to finish, then hides the parent canvas group and resumes game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorageManager : MonoBehaviour {

	// Private
	private CanvasGroup canvasGroup;
	private StorageSlider storageMenuSlider;

    private void Awake () {
        canvasGroup = GetComponentInParent<CanvasGroup>();
        storageMenuSlider = GetComponent<StorageSlider>();
    }

    public void PressedDone () {
        print("This should only be active once have stored all the wine.");
        storageMenuSlider.SlideDown();
        StartCoroutine(WaitForStorageAnim());
    }

    private IEnumerator WaitForStorageAnim () {
        while (storageMenuSlider.AnimIsPlaying) {
            yield return null;
        }
        // Alpha 0 and non-interactable hide the group without deactivating its object.
        canvasGroup.alpha = 0f;
		canvasGroup.interactable = false;
		TimeController.instance.PauseTime(false);
    }
}
