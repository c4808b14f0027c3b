/*
 * Runs the pressing step, in which each wine tab has the PressController at the same index,
 * coloured in Init to match its grape. BeginPressing closes the menu through the base class, which
 * then uses GetUIDuration, UpdateCharacteristics and the stage hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressingManager : AbstractProgressMenuManager {

	// Private
	private PressController[] pressControllers;
	
    protected override void Awake () {
		base.Awake();
		pressControllers = GetComponentsInChildren<PressController>(true);
    }

	protected override void Reset () {
		foreach (PressController pController in pressControllers) {
			pController.Reset();
		}
		foreach (WineTab wineTab in wineTabs) {
			wineTab.gameObject.SetActive(false);
		}
	}

	protected override void Init () {
		base.Init();
		// Tabs and controllers are paired by index, so pressControllers needs at least as many
		// entries as wineTabs, in the same order.
		for (int index = 0; index < wineTabs.Length; index++ ) {
			WineTab wineTab = wineTabs[index];
			PressController pController = pressControllers[index];
			pController.Init(wineTab.IsPurple());
		}
	}

	public override float GetUIDuration () {
		float duration = 0f;
		foreach (WineTab wineTab in wineTabs) {
			if (wineTab.gameObject.activeInHierarchy) {
				// Counts one time unit per active tab, so three active wines give 3.
				duration += 1f;
			}
		}		
		return duration; 
	}

	protected override void SetNextStage () {
		ChateauNotification.instance.SetEndPressingStage();	
	}

	protected override void SetSuccessStage () {
		ChateauNotification.instance.ClosedPressMenu();
	}

	protected override void UpdateCharacteristics () {
		for (int index = 0; index < wineTabs.Length; index++) {
			WineTab wineTab = wineTabs[index];
			PressController pController = pressControllers[index];
			if (wineTab.gameObject.activeInHierarchy) {
				int pressedJuiceValue = pController.GetPressedJuiceValue();
				// The pressed-juice share, 10 minus the slider value, goes in as the first
				// UpdateWine argument.
				wineTab.UpdateWine(pressedJuiceValue, 0, 0, 0);
			}		
		}	
	}

	public void BeginPressing () {
		SFXManager.instance.PlayGameButton();
		SuccessfulCloseMenu();
	}
}
