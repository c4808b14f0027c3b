/*
 * Runs the wine market menu, where a bottled wine is split between distributors. OpenMenu resets
 * the entries, stores the wine and bottle entry, and works out ten percent of its bottles. Each
 * quantity edit calls EndedQuantityInput, which shows the bottles left and blocks selling when too
 * many are allocated. SellWine starts a sale at every entry that has a quantity and is still
 * editable, spread over a number of months set by the wine's stars, and raises ratings for good
 * wine. If a sale was made, Cancel waits for the slide-down and then lowers the rating of each
 * distributor that did not take over ten percent. A yearly event also lowers every positive rating
 * by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WineMarketManager : AbstractMenu {
	#region Fields

	/// <summary>
	/// Static handle assigned in Awake so other code can reach this menu.
	/// </summary>
	public static WineMarketManager instance;

	[SerializeField]
	private CellarManager cellarManager;
	[SerializeField]
	private Text quantityAvailable;
	[SerializeField]
	private Button sellButton;
	[SerializeField]
	private Button doneButton;

	private Wine wine;
	private BottleEntry bottleEntry;
	private DistributorEntry[] distEntries;
	/// <summary>
	/// Truncated: 25 bottles gives (int)2.5 = 2, so a distributor must take 3 or more to count as
	/// over ten percent.
	/// </summary>
	private int tenPercentTotalBottles;
	/// <summary>
	/// Records that SellWine ran during this opening, so the close penalty applies only after a
	/// sale. It is cleared at the end of each close.
	/// </summary>
	private bool clickedSellWine;

	#endregion

	#region Unity

	private void Awake ()
	{
		instance = this;
		vertSlider = GetComponent<UpDownSlider>();
		distEntries = GetComponentsInChildren<DistributorEntry>();
		// Unsubscribed in OnDestroy so the static event keeps no reference to a destroyed menu.
		TimeController.OnYearChanged += DecreaseRatings;
	}

	private void OnDestroy ()
	{
		TimeController.OnYearChanged -= DecreaseRatings;
	}

	private void DecreaseRatings (int year)
	{
		foreach(DistributorEntry distEntry in distEntries)
		{
			DistributorData distData = distEntry.distributorData;
			if(distData.RelationshipRating > 0)
			{
				distEntry.AddToRelationshipRating(-1, true);
			}
		}
	}

	#endregion

	#region Methods

	public void SellWine()
	{
		SFXManager.instance.PlayGameButton();
		clickedSellWine = true;
		int numMonthsSpreadOut = GetNumMonthsToSellAll();
		foreach (DistributorEntry distEntry in distEntries)
		{
			if (distEntry.currentQuantity > 0 && distEntry.quantityInput.interactable)
			{
				distEntry.sellingTo = true;
				distEntry.numBottlesToSell = distEntry.currentQuantity;
				distEntry.ShowQuantityText(wine);
				UpdateRelationshipRating(distEntry);
				// Strictly greater than the truncated ten percent; this flag spares the entry from
				// the penalty applied on close.
				distEntry.soldOverTenPercent = distEntry.currentQuantity > tenPercentTotalBottles ? true : false;
				distEntry.quantityInput.interactable = false;
				distEntry.StartSellWine(bottleEntry, wine, numMonthsSpreadOut);
				doneButton.interactable = true;
			}
		}
	}

	public void Cancel()
	{
		SFXManager.instance.PlayGameButton();
		vertSlider.SlideDownKeepPause();
		isOpen = false;
		StartCoroutine(WaitForSlideDown());
	}

	private IEnumerator WaitForSlideDown ()
	{
		// SlideFinished is set by SlideDownKeepPause's coroutine only after the slide animation
		// ends.
		while (!vertSlider.SlideFinished)
		{
			yield return null;
		}
		if(clickedSellWine)
		{
			List<DistributorEntry> entriesSellingOverTenPercent = new List<DistributorEntry>();
			foreach (DistributorEntry distEntry in distEntries)
			{
				if(distEntry.soldOverTenPercent)
				{
					entriesSellingOverTenPercent.Add(distEntry);
				}
			}
			// Every distributor not flagged loses one point, including those that were not sold to
			// at all.
			foreach (DistributorEntry distEntry in distEntries)
			{
				if(!entriesSellingOverTenPercent.Contains(distEntry))
				{
					distEntry.AddToRelationshipRating(-1, true);
				}
			}
		}
		clickedSellWine = false;
	}

	private void UpdateRelationshipRating (DistributorEntry distEntry)
	{
		float starsForWine = wine.numStars;
		// Exactly 5 stars gives +2; 3 up to 4.5 gives +1; below 3 gives nothing. The colours are
		// refreshed either way.
		if(starsForWine == 5f)
		{
			distEntry.AddToRelationshipRating(2, false);
		}
		else if(starsForWine >= 3)
		{
			distEntry.AddToRelationshipRating(1, false);
		}
		distEntry.SetRelationshipRatingColours();
	}

	public DistributorEntry[] GetDistributors()
	{
		return distEntries;
	}

	private int GetNumMonthsToSellAll()
	{
		// The cast truncates half stars, so 4.5 stars uses the 4-star period of 3 months. Values
		// outside 0 to 5 give 0.
		switch ((int)wine.numStars)
		{
			case 0:
				return 24;
			case 1:
				return 12;
			case 2:
				return 8;
			case 3:
				return 5;
			case 4:
				return 3;
			case 5:
				return 2;
			default:
				return 0;
		}
	}

	public void OpenMenu (Wine wineToSell, BottleEntry entry)
	{
		Reset();
		gameObject.SetActive(true);
		vertSlider.SlideUp();
		isOpen = true;
		SFXManager.instance.PlayMarketingPopup();
		wine = wineToSell;
		bottleEntry = entry;
		quantityAvailable.text = string.Empty + wine.numBottles;
		tenPercentTotalBottles = (int)(0.1f * wine.numBottles);
		foreach (DistributorEntry distEntry in distEntries)
		{
			distEntry.InitEntry(wine);
		}
	}

	private void Reset()
	{
		foreach (DistributorEntry distEntry in distEntries)
		{
			distEntry.Reset();
		}
		quantityAvailable.color = Color.black;
		sellButton.interactable = true;
		doneButton.interactable = false;
	}

	public void EndedQuantityInput()
	{
		int allocatedBottles = 0;
		foreach (DistributorEntry distEntry in distEntries)
		{
			// Entries already selling are skipped, so only pending allocations are counted against
			// wine.numBottles.
			if(!distEntry.sellingTo)
			{
				allocatedBottles += distEntry.currentQuantity;
			}
		}
		int newNumBottles = wine.numBottles - allocatedBottles;
		quantityAvailable.text = string.Empty + newNumBottles;
		// Zero left is allowed. For example, 100 bottles with 60 and 50 typed shows -10 in red and
		// disables Sell.
		if (newNumBottles >= 0)
		{
			quantityAvailable.color = Color.black;
			sellButton.interactable = true;
		}
		else
		{
			quantityAvailable.color = Color.red;
			sellButton.interactable = false;
		}
		print ("newNumBottles: " + newNumBottles + ", wine.numBottles: " + wine.numBottles + ", totalQuantity: " + allocatedBottles);
	}

	/// <summary>
	/// Looks only at the first Ferre entry found and returns false if there is none.
	/// </summary>
	public bool IsFerreRatingMax()
	{
		bool isMax = false;
		foreach (DistributorEntry distEntry in distEntries)
		{
			DistributorData distData = distEntry.distributorData;
			if(distData.distributor == Distributors.Ferre)
			{
				isMax = distData.RelationshipRating == 5 ? true : false;
				break;
			}
		}
		return isMax;
	}

	public void RestartSoldWineCountdown (Wine wine)
	{
		foreach(DistributorEntry distEntry in distEntries)
		{
			distEntry.RestartEntry(wine);
		}
	}

	#endregion
}
