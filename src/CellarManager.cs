/*
 * Runs the cellar menu: rows for barrelled and bottled wines, count labels against capacity limits
 * that depend on chateau level, and closing. AddBarrel and AddBottle create rows, and AddBottle
 * also destroys the matching barrel row, because bottling moves a wine from one list to the other.
 * The barrel and bottle lists mirror the row objects in the scene, and entries keep them current
 * through RemoveItem. EnableNotEnoughSpace switches the menu into a mode that blocks bottling and
 * keeps the game paused on close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CellarManager : AbstractMenu
{
	/// <summary>
	/// Barrel capacity per chateau level: 90, 180 and 360.
	/// </summary>
	public const int BARREL_STORAGE_LEVEL_1 = 90;
	public const int BARREL_STORAGE_LEVEL_2 = 90 + 90;
	public const int BARREL_STORAGE_LEVEL_3 = 90 + 90 + 180;

	/// <summary>
	/// Bottle capacity per chateau level: 5000, 8000 and 12000.
	/// </summary>
	public const int BOTTLE_STORAGE_LEVEL_1 = 5000;
	public const int BOTTLE_STORAGE_LEVEL_2 = 5000 + 3000;
	public const int BOTTLE_STORAGE_LEVEL_3 = 5000 + 3000 + 4000;

	[SerializeField] BarrelEntry barrelPrefab;
	[SerializeField] BottleEntry bottlePrefab;
	[SerializeField] RectTransform barrelParent;
	[SerializeField] RectTransform bottleParent;
	[SerializeField] SetTranslatedText numBarrels;
	[SerializeField] SetTranslatedText numBottles;
	[SerializeField] Text vineyardName;
	[SerializeField] AreYouSurePopup areYouSureDiscard;
	[SerializeField] Button bottleTab;

	List<BarrelEntry> barrels = new List<BarrelEntry>();
	List<BottleEntry> bottles = new List<BottleEntry>(); 
	Text numBarrelsText;
	Text numBottlesText;
	/// <summary>
	/// Set by EnableNotEnoughSpace; when true, closing keeps the pause and skips the chateau close
	/// animation.
	/// </summary>
	bool closeWithPause = false;
	CellarTabSelector tabSelector;

	void Awake()
	{
		vertSlider = GetComponent<UpDownSlider>();
		numBarrelsText = numBarrels.GetComponent<Text>();
		numBottlesText = numBottles.GetComponent<Text>();
		tabSelector = GetComponentInChildren<CellarTabSelector>(true);
	}
	
	void OnEnable()
	{
		ResetTab();
		UpdateCounts();
		vineyardName.text = GameManager.instance.vineyardName;
	}

	public void ResetTab()
	{
		tabSelector.SelectTab(0);
	}

	public void AddBarrel(Wine wine)
	{
		BarrelEntry instantiatedBarrel = Instantiate(barrelPrefab, barrelParent);
		// With worldPositionStays set to false and a unit scale, the row keeps its prefab layout
		// under the list parent.
		instantiatedBarrel.transform.SetParent(barrelParent, false);
		instantiatedBarrel.transform.localScale = Vector3.one;

		instantiatedBarrel.InitWineEntry(wine);
		instantiatedBarrel.InitBarrel();
		barrels.Add(instantiatedBarrel);

		UpdateCounts();
	}

	public void AddBottle(Wine wine, bool haveSold)
	{
		//Take the barrel out of the barrel area and put in the bottle
		BarrelEntry barrelEntry = barrels.Find(x => x.wine == wine);
		// A wine that was never barrelled has no barrel row, and the bottle is simply added.
		if (barrelEntry != null)
		{
			barrels.Remove(barrelEntry);
			Destroy(barrelEntry.gameObject); 
		}

		BottleEntry instantiatedBottle = Instantiate(bottlePrefab);
		instantiatedBottle.transform.SetParent(bottleParent, false);
		instantiatedBottle.transform.localScale = Vector3.one;

		instantiatedBottle.InitWineEntry(wine);
		instantiatedBottle.InitBottle();
		wine.isBottled = true;
		wine.isBarreled = false;
		bottles.Add(instantiatedBottle);

		UpdateCounts();

		// SetSell runs after the counts refresh, and only when the caller passes haveSold.
		if (haveSold)
		{
			instantiatedBottle.SetSell();
		}
	}

	public void SellBottle(Wine wine)
	{
		BottleEntry bottleEntry = bottles.Find(x => x.wine == wine);
		// Only the tracking list and labels change here; this method does not destroy the row's
		// game object.
		bottles.Remove(bottleEntry);
		UpdateCounts();
	}

	public void UpdateCounts()
	{
		numBarrels.id = "BarrelsTitle";
		numBarrels.DynamicSetText(true);

		numBottles.id = "BottlesTitle";
		numBottles.DynamicSetText(true);

		GameManager gameManager = GameManager.instance;
		// The counts are appended to the text DynamicSetText has just written, e.g. "<title>
		// 120/180" for 120 barrels at level 2.
		numBarrelsText.text += "  " + gameManager.GetTotalBarrels() + "/" + GetMaxBarrels(gameManager.currentChateauLevel);
		numBottlesText.text += "  " + gameManager.GetTotalBottles() + "/" + GetMaxBottles(gameManager.currentChateauLevel);
	}

	public int GetMaxBarrels(int currentChateauLevel)
	{
		int maxBarrels = BARREL_STORAGE_LEVEL_1;
		// Any level other than 2 or 3, such as 0 or 4, falls back to the level 1 capacity.
		if (currentChateauLevel == 2)
		{
			maxBarrels = BARREL_STORAGE_LEVEL_2;
		}
		else if (currentChateauLevel == 3)
		{
			maxBarrels = BARREL_STORAGE_LEVEL_3;
		}

		return maxBarrels;
	}

	public int GetBarrelSpace()
	{
		GameManager gameManager = GameManager.instance;
		// The result is negative when the stored total exceeds the current level's limit.
		int barrelSpace = GetMaxBarrels(gameManager.currentChateauLevel) - gameManager.GetTotalBarrels();
		return barrelSpace;
	}

	public int GetBottleSpace()
	{
		GameManager gameManager = GameManager.instance;
		print("Max bottles: " + GetMaxBottles(gameManager.currentChateauLevel) + ", total bottles: " + gameManager.GetTotalBottles());
		int bottleSpace = GetMaxBottles(gameManager.currentChateauLevel) - gameManager.GetTotalBottles();
		return bottleSpace;
	}

	int GetMaxBottles(int currentChateauLevel)
	{
		int maxBottles = BOTTLE_STORAGE_LEVEL_1;
		if (currentChateauLevel == 2)
		{
			maxBottles = BOTTLE_STORAGE_LEVEL_2;
		}
		else if (currentChateauLevel == 3)
		{
			maxBottles = BOTTLE_STORAGE_LEVEL_3;
		}

		return maxBottles;
	}

	public void CloseCellar()
	{
		SFXManager.instance.PlayGameButton();

		isOpen = false;
		if (closeWithPause)
		{
			vertSlider.SlideDownKeepPause();
		}
		else
		{
			vertSlider.SlideDown();
			StartCoroutine(WaitForSlideDown());
		}
	}

	IEnumerator WaitForSlideDown()
	{
		// Checks once per frame until the slide finishes, then starts the chateau close animation.
		while(!vertSlider.SlideFinished)
		{
			yield return null;
		}

		VisualCellarManager.instance.CloseCellarAnimation();
	} 

	public void UpdateEntries()
	{
		foreach(BarrelEntry barrel in barrels)
		{
			barrel.SetAllInfo();
		}
		foreach (BottleEntry bottle in bottles)
		{
			bottle.SetAllInfo();
		}
	}

	public void EmptyCellar()
	{
		// The loop runs backwards because RemoveFromCellar calls RemoveItem, which removes from
		// this same list during the loop.
		for (int i = barrels.Count - 1; i >= 0; i--)
		{
			barrels[i].RemoveFromCellar();
		}

		for (int i = bottles.Count - 1; i >= 0; i--)
		{
			bottles[i].RemoveFromCellar();
		}

		// The loops have already emptied both lists through RemoveItem, so Clear only confirms it.
		barrels.Clear();
		bottles.Clear();
	}

	public void OpenAreYouSure(CellarEntry cellarEntry)
	{
		areYouSureDiscard.gameObject.SetActive(true);

		Button yesButton = areYouSureDiscard.GetYesButton();
		// Old listeners are removed each time, so yes discards only the entry that opened the
		// popup and not earlier ones.
		yesButton.onClick.RemoveAllListeners();
		yesButton.onClick.AddListener(() => { cellarEntry.ActualDiscard(areYouSureDiscard); });

		Button noButton = areYouSureDiscard.GetNoButton();
		noButton.onClick.RemoveAllListeners();
		noButton.onClick.AddListener(() => { CancelAreYouSure(); });
	}

	public void RemoveItem(CellarEntry item)
	{
		if(item is BarrelEntry)
		{
			barrels.Remove((BarrelEntry)item);
		}
		else if(item is BottleEntry)
		{
			bottles.Remove((BottleEntry) item);
		}
	}

	void CancelAreYouSure()
	{
		SFXManager.instance.PlayGameButton();
		areYouSureDiscard.ClosePopup();
	}

	public void EnableNotEnoughSpace(bool enableNotEnough)
	{
		// Turning this on locks the bottle tab and every barrel's bottle button, and makes closing
		// keep the pause.
		bottleTab.interactable = !enableNotEnough;
		closeWithPause = enableNotEnough;
		foreach (BarrelEntry barrel in barrels)
		{
			barrel.EnableBottleButton(!enableNotEnough);
		}
	}
}
