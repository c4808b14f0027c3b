/*
 * Produces a wine's critic reviews, final star rating, price and renown gain. OpenMenu must run
 * its steps in order. First the selected critics' credibility is summed. Then SetReviews has each
 * critic score the wine, rounds the average to the nearest half star, stores it on the wine and
 * marks it sellable. Only after that do SetWinePrice and AddRenown read the average and the
 * credibility total. Written text goes only to the last critic and comes from a localisation key
 * built from the score class, grape or colour, and credibility tier, with placeholders replaced by
 * the wine and vineyard names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WineReviewManager : AbstractMenu {

	#region Fields

	private const float MIN_PRICE = 25f;
	/// <summary>
	/// Placeholders in localised review text: PERCENT is replaced by the vineyard name, POUND by
	/// the wine name.
	/// </summary>
	private const string PERCENT = "%";
	private const string POUND = "£";
	private const string RED = "Red";
	private const string WHITE = "White";
	private const string ZERO = "Zero";
	private const string ONE = "One";
	private const string TWO = "Two";
	private const string THREE = "Three";
	private const string TIER = "Tier";
	private const string CLASS = "Class";

	[SerializeField]
	private GameObject finalReviewStarsParent;
	/// <summary>
	/// Filled from finalReviewStarsParent's children in hierarchy order. SetStars indexes up to the
	/// rounded average, so a 4.5 average needs five images.
	/// </summary>
	private Image[] finalReviewStars;
	[SerializeField]
	private Sprite emptyStarSprite;
	[SerializeField]
	private Sprite halfStarSprite;
	[SerializeField]
	private Sprite starSprite;

	private CriticReview[] criticReviews;
	private Wine wine;
	/// <summary>
	/// Running sum of the critics' review stars, reset at the start of SetReviews.
	/// </summary>
	private float totalReviewStars;
	private float aveStars;
	/// <summary>
	/// Sum of the selected critics' credibility stars; it sets the renown tier and multiplies the
	/// average in the price.
	/// </summary>
	private int totalCriticStars;
	private BottleEntry bottleEntry;

	#endregion

	#region Unity

	private void Awake ()
	{
		vertSlider = GetComponent<UpDownSlider>();
		criticReviews = GetComponentsInChildren<CriticReview>();
		finalReviewStars = finalReviewStarsParent.GetComponentsInChildren<Image>();
	}

	#endregion

	#region Methods

	public void OpenMenu (Wine wineToTaste, List <CriticEntry> selectedCritics, BottleEntry entry)
	{
		gameObject.SetActive(true);
		vertSlider.SlideUp();
		isOpen = true;
		SFXManager.instance.PlayWineReviewPopup();
		bottleEntry = entry;
		wine = wineToTaste;
		SetTotalCriticStars(selectedCritics);
		SetReviews(selectedCritics);
		SetWinePrice();
		AddRenown();
	}

	private void AddRenown()
	{
		int renownToAdd = GetAddToRenown();
		GameManager.instance.UpdateRenown(renownToAdd);
	}

	private int GetAddToRenown()
	{
		int renownToAdd = 0;
		// Credibility totals of up to 3, 4 to 6, 7 to 9, 10 to 12 and above 12 give 2, 3, 4, 5 and
		// 6 renown for a 5-star average, and one less for 4 to 4.5. Below 4 gives nothing. For
		// example, a total of 8 with 4.5 stars adds 3.
		if(totalCriticStars <= 3)
		{
			if (aveStars == 5f)
			{
				renownToAdd = 2;
			}
			else if (aveStars >= 4f)
			{
				renownToAdd = 1;
			}
		}
		else if (totalCriticStars > 3 && totalCriticStars <= 6)
		{
			if (aveStars == 5f)
			{
				renownToAdd = 3;
			}
			else if (aveStars >= 4f)
			{
				renownToAdd = 2;
			}
		}
		else if (totalCriticStars > 6 && totalCriticStars <= 9)
		{
			if (aveStars == 5f)
			{
				renownToAdd = 4;
			}
			else if (aveStars >= 4f)
			{
				renownToAdd = 3;
			}
		}
		else if (totalCriticStars > 9 && totalCriticStars <= 12)
		{
			if (aveStars == 5f)
			{
				renownToAdd = 5;
			}
			else if (aveStars >= 4f)
			{
				renownToAdd = 4;
			}
		}
		else
		{
			if (aveStars == 5f)
			{
				renownToAdd = 6;
			}
			else if (aveStars >= 4f)
			{
				renownToAdd = 5;
			}
		}
		print ("aveStars: " + aveStars + ", critic stars: " + totalCriticStars + ", renownToAdd: " + renownToAdd);
		return renownToAdd;
	}

	private void SetTotalCriticStars (List<CriticEntry> selectedCritics)
	{
		int numSelectedCritics = selectedCritics.Count;
		totalCriticStars = 0;
		for (int i = 0; i < numSelectedCritics; i++)
		{
			totalCriticStars += selectedCritics[i].criticData.numCredibilityStars;
		}
	}

	public void SetReviews (List<CriticEntry> selectedCritics)
	{
		Characteristics wineRating = CalculateWineRating(wine);
		// Zeros are counted on the raw characteristics, while deviation is taken from the
		// difference to the perfect profile.
		int numZeros = Characteristics.GetZeros(wine.characteristics);
		float totalDeviation = Characteristics.GetTotalDeviation(wineRating);
		totalReviewStars = 0f;
		aveStars = 0f;
		int numCritics = selectedCritics.Count;
		for (int i = 0; i < numCritics; i++)
		{
			CriticEntry critic = selectedCritics[i];
			// Review slots are matched by index, so there must be at least as many CriticReview
			// children as selected critics.
			CriticReview review = criticReviews[i];
			CriticData criticData = critic.criticData;
			criticData.SetReviewStars(
				totalDeviation,
				numZeros,
				wine.isScrewcap,
				wine.isVintage,
				wine.isOverexposed,
				wine.hasFungalRot,
				wine.canTastePesticide);
			review.InitReview(criticData.numReviewStars, criticData.criticName);
			// Only the last selected critic gets written text; the others show stars and a name
			// only.
			if(i == numCritics - 1)
			{
				string reviewText = GetReview(criticData.numReviewStars, criticData.numCredibilityStars);
				review.AddWrittenReview(reviewText);
			}
			totalReviewStars += criticData.numReviewStars;
		}
		SetFinalReview();
	}

	private void SetFinalReview ()
	{
		RoundToNearestPointFive();
		wine.numStars = aveStars;
		wine.haveSold = true;
		SetStars();
		bottleEntry.SetSell();
	}

	private void RoundToNearestPointFive ()
	{
		// Divides by the fixed WineTastingManager.NUM_CRITICS, not by the number of critics
		// selected.
		float aveOutOf5 = totalReviewStars / WineTastingManager.NUM_CRITICS;
		float aveOutOf10 = 2f * aveOutOf5;
		// Doubling, rounding and halving gives half-star steps. For example, 3.7 becomes 7.4,
		// rounds to 7 and halves to 3.5; 3.75 becomes 7.5, rounds away from zero to 8 and halves
		// to 4.
		float roundedAve = (float)System.Math.Round(aveOutOf10, System.MidpointRounding.AwayFromZero);
		aveStars = roundedAve / 2f;
	}

	private void SetStars ()
	{
		foreach (Image image in finalReviewStars)
		{
			image.sprite = emptyStarSprite;
		}
		int fullStars = (int)aveStars;
		for(int i = 0; i < fullStars; i++)
		{
			finalReviewStars[i].sprite = starSprite;
		}
		// A fractional average adds a half sprite in the slot right after the full stars.
		bool hasHalfStar = aveStars - System.Math.Truncate(aveStars) > 0;
		if(hasHalfStar)
		{
			finalReviewStars[fullStars].sprite = halfStarSprite;
		}
	}

	private Characteristics CalculateWineRating(Wine wine)
	{
		Characteristics wineMeasurements = wine.characteristics;
		Characteristics perfectCharacteristics = wine.perfectCharacteristics;
		Characteristics wineRating = perfectCharacteristics - wineMeasurements;
		return wineRating;
	}

	private void SetWinePrice()
	{
		int renownScore = GameManager.instance.GetChateauRenown();
		// For example, Merlot (15) with 4.5 stars, a credibility total of 8 and renown 10 gives 15
		// + 36 + 2 = 53. With Floral and two other flavours the uplift is 1 + 0.2 + 0.15 = 1.35,
		// so the price is 71.55.
		float price = GetMinPrice() + (aveStars * totalCriticStars) + (renownScore * 0.2f);
		List<FlavourTypes> flavours = new List<FlavourTypes>(wine.flavours);
		// Must run before the count below: Floral and Vanilla are removed from this copy of
		// wine.flavours, so each adds 15% instead of 10%.
		float floralVanilla = 0.15f * GetNum15PercentInc(flavours);
		float other = 0.1f * flavours.Count;
		float priceUplift = 1f + (other + floralVanilla);
		wine.price = priceUplift * price;
	}

	private float GetMinPrice()
	{
		switch (wine.grapeType)
		{
			case GrapeTypes.Cabernet:
				return 5f;
			case GrapeTypes.Chardonnay:
				return 8f;
			case GrapeTypes.Merlot:
				return 15f;
			case GrapeTypes.Sauvignon:
				return 20f;
			case GrapeTypes.Syrah:
				return 30f;
			case GrapeTypes.Pinot:
				return 50f;
			default:
				return 5f;
		}
	}

	private int GetNum15PercentInc(List<FlavourTypes> flavours)
	{
		int num = 0;
		if(flavours.Contains(FlavourTypes.Floral))
		{
			num++;
			// Remove deletes only the first occurrence, so a repeated Floral leaves one copy to be
			// counted at 10%.
			flavours.Remove(FlavourTypes.Floral);
		}
		if(flavours.Contains(FlavourTypes.Vanilla))
		{
			num++;
			flavours.Remove(FlavourTypes.Vanilla);
		}
		return num;
	}

	private string GetReview (float numReviewStars, int numCredibilityStars)
	{
		string review = string.Empty;
		// Scores of 0.5 or less use the colour-based zero-star text. Higher scores are truncated
		// to whole stars, so 2.5 falls in ClassOne.
		if(numReviewStars <= 0.5f)
		{
			string tierColour = wine.isPurple ? RED : WHITE;
			review = GetZeroStarReview(numCredibilityStars, tierColour);
		}
		else
		{
			GrapeTypes grapeType = wine.grapeType;
			string reviewClass = GetReviewClass((int)numReviewStars);
			review = GetStarReview(grapeType, reviewClass, numCredibilityStars);
		}
		review = SetWineName(review);
		review = SetChateauName(review);
		return review;
	}

	private string SetWineName(string review)
	{
		// Replace wine name placeholder with real name
		return review.Replace(POUND, wine.wineName);
	}

	private string SetChateauName(string review)
	{
		return review.Replace(PERCENT, GameManager.instance.vineyardName);
	}

	private string GetReviewClass (int numReviewStars)
	{
		// 1 or 2 stars gives ClassOne, 3 or 4 gives ClassTwo, anything else gives ClassThree.
		if (numReviewStars == 1 || numReviewStars == 2)
		{
			return CLASS + ONE;
		}
		else if (numReviewStars == 3 || numReviewStars == 4)
		{
			return CLASS + TWO;
		}
		else
		{
			return CLASS + THREE;
		}
	}

	private string GetZeroStarReview (int numCredibilityStars, string colour)
	{
		// For example, a white wine with credibility 3 and the coin flip landing on Two gives
		// "ZeroWhiteTierTwoTwo". Credibility outside 1 to 5 leaves the key without a tier suffix.
		string text = ZERO + colour + TIER;
		string counter = Random.value > 0.5f ? ONE : TWO;
		switch (numCredibilityStars)
		{
			case 1:
			case 2:
				text += ONE + counter;
				break;
			case 3:
			case 4:
				text += TWO + counter;
				break;
			case 5:
				text += THREE + counter;
				break;
			default:
				break;
		}
		return Localisation.instance.GetText(text);
	}

	private string GetStarReview (GrapeTypes grapeType, string reviewClass, int numCredibilityStars)
	{
		// The enum name starts the key. For example, Syrah with 4 stars and credibility 5 gives
		// "SyrahClassTwoTierThree". Credibility 0 or above 4 falls to THREE.
		string text = grapeType + reviewClass + TIER;
		if (numCredibilityStars == 1 || numCredibilityStars == 2)
		{
			text += ONE;
		}
		else if(numCredibilityStars == 3 || numCredibilityStars == 4)
		{
			text += TWO;
		}
		else
		{
			text += THREE;
		}
		return Localisation.instance.GetText(text);
	}

	public void CloseMenus ()
	{
		// Also slides down the tasting menu; both use the variant that keeps time paused.
		vertSlider.SlideDownKeepPause();
		isOpen = false;
		WineTastingManager.instance.SlideDownKeepPause();
	}

	#endregion
}
