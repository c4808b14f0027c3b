/*
 * Runs the fermentation step: each active wine tab has a swipe screen that chooses a fermentation
 * duration, and LeaveToFerment closes the menu through the base class. The longest chosen duration
 * sets how long the stage lasts, and each duration's Sweetness is taken off its wine.
 */
using UnityEngine;

public class FermentationManager : AbstractProgressMenuManager {

    protected override void Awake() {
		base.Awake();
    }
	
	protected override void Reset () {
		foreach (WineTab wineTab in wineTabs) {
			wineTab.gameObject.SetActive(false);
			ScreenSwipeFerment sSwipe = (ScreenSwipeFerment) wineTab.GetSSwipe();
			sSwipe.Reset();
		}
	}

	public override float GetUIDuration () {
		// Takes the maximum over active tabs, not the sum: durations of 3 and 5 months give 5 *
		// TimeController.MONTH, and with no active tab the result is 0.
		int maxDuration = 0;
		int duration = 0;
		foreach (WineTab wineTab in wineTabs) {
			ScreenSwipeFerment sSwipe = (ScreenSwipeFerment) wineTab.GetSSwipe();
			if (wineTab.gameObject.activeInHierarchy) {
				FermentDuration fDuration = sSwipe.GetCurrentFermentDuration();
				duration = fDuration.duration;
				if (duration > maxDuration)
					maxDuration = duration;
			}		
		}
		print("Ferment for " + maxDuration + " months.");
		return maxDuration * TimeController.MONTH;
	}

	protected override void SetNextStage () {
		ChateauNotification.instance.SetEndFermentingStage();	
	}

	protected override void SetSuccessStage () {
		ChateauNotification.instance.ClosedFermentMenu();
	}

	public void LeaveToFerment () {
		SFXManager.instance.PlayGameButton();
		SuccessfulCloseMenu();
	}

	protected override void UpdateCharacteristics () {
		foreach (WineTab wineTab in wineTabs) {
			ScreenSwipeFerment sSwipe = (ScreenSwipeFerment) wineTab.GetSSwipe();
			if (wineTab.gameObject.activeInHierarchy) {
				FermentDuration fDuration = sSwipe.GetCurrentFermentDuration();
				// The sweetness is passed negated, so a larger Sweetness lowers that wine value.
				wineTab.UpdateWine(0, -fDuration.Sweetness, 0, 0);
			}
		}
	}
}
