/*
 * Shows the harvest menu for the wines now being processed, pairing each wine with the wine tab
 * and the HarvestInfo at the same index. Each enable hides all tabs and fills them again, and
 * Close slides the menu down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HarvestManager : AbstractMenu {

	// Private
	private WineTab[] wineTabs;
	private HarvestInfo[] harvestInfos;
	private bool isAwake;

    protected virtual void Awake () {
		reopenAfterSave = true;
		// isAwake lets Reset run DoAwake when needed, so the cached arrays are filled exactly
		// once, whichever method runs first.
		if (!isAwake) {
			DoAwake();
		}
    }

	private void DoAwake () {
		isAwake = true;
		vertSlider = GetComponent<UpDownSlider>();
		wineTabs = GetComponentsInChildren<WineTab>(true);
		harvestInfos = GetComponentsInChildren<HarvestInfo>(true);
	}

	private void OnEnable () {
		Reset();
		Init();
	}

	private void Reset () {
		if (!isAwake) {
			DoAwake();
		}
		foreach (WineTab wineTab in wineTabs) {
			wineTab.gameObject.SetActive(false);
		}
	}

	private void Init () {
		List<Wine> currentProcessingWines = GameManager.instance.processingWines;
		int numWines = currentProcessingWines.Count;
		// There must be at least as many tabs and HarvestInfos as processing wines, or the
		// indexing throws. InitWineTab gets true only for index 0.
		for (int index = 0; index < numWines; index++) {
			WineTab wineTab = wineTabs[index];
			Wine wine = currentProcessingWines[index];
			bool shouldActivate = index == 0;
			wineTab.InitWineTab(wine, shouldActivate);
			HarvestInfo hInfo = harvestInfos[index];
			hInfo.Init(wine);
		}
	}

	public void Close () {
		vertSlider.SlideDown();
		isOpen = false;
	}

}
