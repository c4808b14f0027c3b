/*
 * Runs the crushing step for each wine tab. On a swipe screen the player picks a crushing method
 * per wine, can buy the traditional or motorised methods, and then confirms. Awake gathers the
 * swipe screens and every CrushingInfo, and splits the infos into traditional and motorised lists
 * that the unlock methods change. CrushGrapes closes the menu only when CanCrush passes. The base
 * class's closing path then uses GetUIDuration, UpdateCharacteristics and the stage hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrushingManager : AbstractProgressMenuManager {

	// Public
	[HideInInspector] public bool traditionalUnlocked;
	[HideInInspector] public bool motorisedUnlocked;

	// Editor
	[SerializeField] private GameObject chooseMethodwarningText;
	[SerializeField] private Button crushButton;
	[SerializeField] private Button level2UnlockButton;
	[SerializeField] private Button level3UnlockButton;

	// Private
	private ScreenSwipeCrush[] sSwipes;
	private List<CrushingInfo> traditionals;
	private List<CrushingInfo> motorised;

	// Constants
	private const float UNLOCK_TRADITIONAL_COST = 25000f;
	private const float UNLOCK_MOTORISED_COST = 50000f;

	protected override void Awake () {
		base.Awake();
		// The true argument includes inactive children, so tabs that are hidden at this point are
		// still found.
		sSwipes = GetComponentsInChildren<ScreenSwipeCrush>(true);
		CrushingInfo[] allInfos = GetComponentsInChildren<CrushingInfo>(true);
		List<CrushingInfo> asList = new List<CrushingInfo>();
		asList.AddRange(allInfos);
		// Infos with any other method, such as Choose, go in neither list, so the unlock methods
		// never touch them.
		traditionals = asList.FindAll(x => x.method == CrushingMethods.Traditional);
		motorised = asList.FindAll(x => x.method == CrushingMethods.Motorised);
  	}

    protected override void Reset() {
		chooseMethodwarningText.SetActive(false);
		foreach (WineTab wineTab in wineTabs) {
			ScreenSwipeCrush sSwipe = (ScreenSwipeCrush) wineTab.GetSSwipe();
			wineTab.gameObject.SetActive(false);
			// The cast assumes every tab in this menu holds a ScreenSwipeCrush; any other type
			// throws InvalidCastException.
			sSwipe.Reset();
		}
  	}

	/// <summary>
	/// Only makes the traditional methods purchasable; methodIsLocked stays true until DoUnlockTrad
	/// runs.
	/// </summary>
	public void UnlockLevelTwo () {
		foreach (CrushingInfo info in traditionals) {
			info.canUnlockMethod = true;
		}
	}

	public void UnlockLevelThree () {
		// Level three includes level two, so both method groups become purchasable.
		UnlockLevelTwo();
		foreach (CrushingInfo info in motorised) {
			info.canUnlockMethod = true;
		}
	}

	public void UnlockTraditionals () {
		if ( Money.instance.CanAfford(UNLOCK_TRADITIONAL_COST) ) {
			Money.instance.PayForResearch(UNLOCK_TRADITIONAL_COST);
			traditionalUnlocked = true;
			print("TRAD UNLOCKED");
			// DoUnlockTrad takes no payment itself, so it can also apply an unlock that has
			// already been paid for.
			DoUnlockTrad();
		} else {
			YouCantAfford.instance.OpenPopup();
		}
	}

	public void DoUnlockTrad () {
		// Unlocking either group reveals the crush button and hides that group's own purchase
		// button.
		crushButton.gameObject.SetActive(true);
		level2UnlockButton.gameObject.SetActive(false);
		foreach (CrushingInfo info in traditionals) {
			info.methodIsLocked = false;
		}
	}

	public void UnlockMotorised () {
		if ( Money.instance.CanAfford(UNLOCK_MOTORISED_COST) ) {
			Money.instance.PayForResearch(UNLOCK_MOTORISED_COST);
			motorisedUnlocked = true;
			DoUnlockMotorised();
		} else {
			YouCantAfford.instance.OpenPopup();
		}
	}

	public void DoUnlockMotorised () {
		crushButton.gameObject.SetActive(true);
		level3UnlockButton.gameObject.SetActive(false);
		foreach (CrushingInfo info in motorised) {
			info.methodIsLocked = false;
		}
	}

	public void CrushGrapes () {
		if ( CanCrush() ) {
			SFXManager.instance.PlayGameButton();
			chooseMethodwarningText.SetActive(false);
			SuccessfulCloseMenu();
		} else {
			chooseMethodwarningText.SetActive(true);
		}
	}

	private bool CanCrush () {
		bool isCrushable = true;
		// Stops at the first active tab that still shows Choose or shows a method whose group is
		// locked. Tabs that are not active in the hierarchy never block crushing.
		for ( int index = 0; index < sSwipes.Length; index++ ) {
			WineTab wineTab = wineTabs[index];
			ScreenSwipeCrush sSwipe = (ScreenSwipeCrush) wineTab.GetSSwipe();
			CrushingInfo info = sSwipe.GetCurrentCrushingInfo();
			if (info.method == CrushingMethods.Choose && wineTab.gameObject.activeInHierarchy) {
				isCrushable = false;
				break;
			} else if (((info.method == CrushingMethods.Traditional && info.methodIsLocked) ||
				(info.method == CrushingMethods.Motorised && info.methodIsLocked)) &&
				wineTab.gameObject.activeInHierarchy) { 
				isCrushable = false;
				break;
			}
		}
		return isCrushable;
	}

	public override float GetUIDuration () {
		float duration = 0f;
		// Sums over every swipe found in Awake, whether or not its tab is active; swipes whose
		// current infos give 2 and 3 yield 5.
		foreach (ScreenSwipeCrush sSwipe in sSwipes) {
			CrushingInfo info = sSwipe.GetCurrentCrushingInfo();
			duration += info.durationPerVarietal;
		}
		return duration;	
	}

	protected override void SetNextStage () {
		ChateauNotification.instance.SetEndCrushingStage();	
	}

	protected override void SetSuccessStage () {
		ChateauNotification.instance.ClosedCrushMenu();
	}

	protected override void UpdateCharacteristics () {
		foreach (WineTab wineTab in wineTabs) {
			if (wineTab.gameObject.activeInHierarchy) {
				ScreenSwipeCrush sSwipe = (ScreenSwipeCrush) wineTab.GetSSwipe();				
				CrushingInfo info = sSwipe.GetCurrentCrushingInfo();
				// Only the third UpdateWine argument is set, adding the chosen method's tanninInc
				// to the wine of an active tab.
				wineTab.UpdateWine(0, 0, info.tanninInc, 0);
			}
		}
	}
}
