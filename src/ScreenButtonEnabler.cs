/*
 * Keeps a static instance and a set of buttons that start non-interactable. EnableButtons switches
 * all of them together and, either way, also deactivates the research buttons on
 * WorkersOfficeButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenButtonEnabler : MonoBehaviour {

	// Public
	public static ScreenButtonEnabler instance;

	// Editor
	[SerializeField] Button[] buttons;

	private void Awake () {
		instance = this;
		foreach (Button button in buttons) {
			button.interactable = false;
		}
	}

	public void EnableButtons (bool activate) {
		foreach (Button button in buttons) {
			button.interactable = activate;
		}
		WorkersOfficeButton.instance.DeactivateResearchButtons();
	}
}
