/*
 * Shows one stored wine as a cellar row: harvest date, age in months, four characteristic sliders,
 * flavour icons and status icons, each with a localised tooltip. InitWineEntry assigns the wine
 * and draws the row, and OnEnable redraws it on every later activation. SetAllInfo builds every
 * part in a fixed order and ends with the subclass's SetNumItems. Discarding takes two steps
 * through CellarManager's confirmation popup: the yes button calls ActualDiscard, which removes
 * the wine from the game and destroys the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class CellarEntry : MonoBehaviour
{
	/// <summary>
	/// Appended to a flavour name to form its tooltip id, so Earthy becomes "EarthyTT".
	/// </summary>
	const string TOOLTIP_ID = "TT";

	[SerializeField] SetTranslatedText dateMade;
	[SerializeField] Text dateMadeText;
	[SerializeField] Text ageInMonthsText;
	SetTranslatedText ageInMonthsTrans;
	[SerializeField] protected Text numItems;

	[SerializeField] Slider acidity;
	[SerializeField] Slider sweetness;
	[SerializeField] Slider tannins;
	[SerializeField] Slider body;
	[SerializeField] Text acidityVal;
	[SerializeField] Text sweetnessVal;
	[SerializeField] Text tanninsVal;
	[SerializeField] Text bodyVal;

	[SerializeField] Image[] flavourImages;
	DynamicTooltip[] flavourTooltips;

	[SerializeField] Sprite butteryIcon;
	[SerializeField] Sprite earthyIcon;
	[SerializeField] Sprite smokyIcon;
	[SerializeField] Sprite floralIcon;
	[SerializeField] Sprite vanillaIcon;

	[SerializeField] Image fungalImage;
	[SerializeField] Image overexposedImage;
	[SerializeField] Image pesticideImage;
	[SerializeField] Image vintageImage;

	DynamicTooltip fungalTooltip;
	DynamicTooltip overexposedTooltip;
	DynamicTooltip pesticideTooltip;
	DynamicTooltip vintageTooltip;

	[HideInInspector] public Wine wine;

	CellarManager cellarManager;
 
	/// <summary>
	/// wineInited lets OnEnable redraw only after a wine is assigned; isAwake records whether
	/// DoAwake has cached the components.
	/// </summary>
	bool wineInited = false;
	bool isAwake = false;

	void Awake()
	{
		DoAwake();
	}

	void DoAwake()
	{
		ageInMonthsTrans = ageInMonthsText.GetComponent<SetTranslatedText>();
		cellarManager = FindObjectOfType<CellarManager>();

		int numFlavours = flavourImages.Length;
		flavourTooltips = new DynamicTooltip[numFlavours];
		for (int i = 0; i < numFlavours; i++)
		{
			// flavourTooltips[i] pairs with flavourImages[i], and the lookup includes inactive
			// children because flavour icons may be switched off.
			flavourTooltips[i] = flavourImages[i].GetComponentInChildren<DynamicTooltip>(true);
		}

		fungalTooltip = fungalImage.GetComponent<DynamicTooltip>();
		overexposedTooltip = overexposedImage.GetComponent<DynamicTooltip>();
		pesticideTooltip = pesticideImage.GetComponent<DynamicTooltip>();
		vintageTooltip = vintageImage.GetComponent<DynamicTooltip>();

		isAwake = true;
	}

	protected virtual void OnEnable()
	{
		if(wineInited)
		{
			SetAllInfo();
		}
	}

	public void InitWineEntry(Wine varietalWine)
	{
		// On a first init, activation can fire Awake and OnEnable while wineInited is still false,
		// so nothing is drawn before the wine is set.
		gameObject.SetActive(true);
		wine = varietalWine;
		wineInited = true;

		SetAllInfo();
	}

	//This is due to an inconsistency of Awake being called before or after a function call
	//There are no errors thrown. This just makes sure Awake is called at the right time
	public void SetAllInfo()
	{
		if (!isAwake)
		{
			DoAwake();
		}

		// This is called again whenever the wine changes, for example by
		// CellarManager.UpdateEntries for every entry.
		SetAgeInfo();
		UpdateSliders();
		SetFlavours();
		SetStatusEffects();
		UpdateAgeWine();
		SetNumItems();
	}

	/// <summary>
	/// Subclasses write their own count into numItems; it runs last in SetAllInfo.
	/// </summary>
	protected abstract void SetNumItems();

	public void UpdateSliders()
	{
		Characteristics wineCharacteristics = wine.characteristics;
		acidity.value = wineCharacteristics.acidity;
		sweetness.value = wineCharacteristics.sweetness;
		tannins.value = wineCharacteristics.tannins;
		body.value = wineCharacteristics.body;

		acidityVal.text = wineCharacteristics.acidity.ToString();
		sweetnessVal.text = wineCharacteristics.sweetness.ToString();
		tanninsVal.text = wineCharacteristics.tannins.ToString();
		bodyVal.text = wineCharacteristics.body.ToString();
	}

	void SetFlavours()
	{
		List<FlavourTypes> flavours = wine.flavours;
		// Flavour i uses icon slot i, so a wine needs no more flavours than flavourImages has
		// slots; slots are only switched on here, never off.
		for (int i = 0; i < flavours.Count; i++)
		{
			Image flavourImage = flavourImages[i];
			FlavourTypes flavour = flavours[i];

			flavourImage.sprite = GetFlavourSprite(flavour);
			flavourImage.gameObject.SetActive(true);

			SetFlavourTooltip(i, flavour);
		}
	}

	Sprite GetFlavourSprite(FlavourTypes flavour)
	{
		switch (flavour)
		{
			case FlavourTypes.Buttery:
				return butteryIcon;
			case FlavourTypes.Earthy:
				return earthyIcon;
			case FlavourTypes.Floral:
				return floralIcon;
			case FlavourTypes.Smoky:
				return smokyIcon;
			case FlavourTypes.Vanilla:
				return vanillaIcon;
		}

		// An unknown flavour logs a message and falls back to the buttery icon.
		print("Unrecognised flavour: " + flavour);
		return butteryIcon;
	}

	public void SetFlavourTooltip(int i, FlavourTypes flavour)
	{
		string flavourId = flavour.ToString() + TOOLTIP_ID;
		flavourTooltips[i].SetTooltipText(Localisation.instance.GetText(flavourId));
	}

	void SetStatusEffects()
	{
		// Each flag only switches its icon on and sets its localised tooltip; icons for flags that
		// are not set are left as they are.
		if (wine.isOverexposed)
		{
			string overexposedText = Localisation.instance.GetText("OverexposedHarvestedTT");

			overexposedTooltip.gameObject.SetActive(true);
			overexposedTooltip.SetTooltipText(overexposedText);
		}

		if (wine.hasFungalRot)
		{
			string fungalRotText = Localisation.instance.GetText("FungalRotHarvestedTT");

			fungalTooltip.gameObject.SetActive(true);
			fungalTooltip.SetTooltipText(fungalRotText);
		}

		if (wine.canTastePesticide)
		{
			string pesticideText = Localisation.instance.GetText("CanTastePesticideHarvestedTT");

			pesticideTooltip.gameObject.SetActive(true);
			pesticideTooltip.SetTooltipText(pesticideText);
		}

		if (wine.isVintage)
		{
			string vintageText = Localisation.instance.GetText("VintageTT");

			vintageTooltip.gameObject.SetActive(true);
			vintageTooltip.SetTooltipText(vintageText);
		}
	}

	public void DiscardWine()
	{
		SFXManager.instance.PlayGameButton();
		// The popup's yes button calls ActualDiscard later; nothing is removed yet.
		cellarManager.OpenAreYouSure(this);
	}

	public void ActualDiscard(AreYouSurePopup areYouSureDiscard)
	{
		SFXManager.instance.PlayGameButton();
		// The wine leaves the game's wine list before UpdateCounts, so the labels are refreshed
		// after the removal.
		GameManager.instance.wines.Remove(wine);
		cellarManager.UpdateCounts();
		areYouSureDiscard.ClosePopup();
		RemoveFromCellar();
	}

	public void RemoveFromCellar()
	{
		// The entry is dropped from CellarManager's lists first; SetActive(false) hides it at
		// once, because Destroy takes effect only at the end of the frame.
		cellarManager.RemoveItem(this);
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	void UpdateAgeWine()
	{
		// DynamicSetText writes the localised word into the label, which is then wrapped with the
		// month count, e.g. 6 months gives "(6 <word>)".
		ageInMonthsTrans.id = "MonthsAge";
		ageInMonthsTrans.DynamicSetText(false);

		string localisedText = ageInMonthsText.text;
		ageInMonthsText.text = "(" + wine.numMonthsSinceStorage + " " + localisedText + ")";
	}

	protected void SetAgeInfo()
	{
		// This only logs the missing label; the code below still uses it.
		if (dateMadeText == null)
		{
			print("dateMadeText was still NULL");
		}

		// The month's text id is its name plus "Full"; the localised month is followed by a space
		// and the year.
		string harvestMonth = wine.harvestMonth + "Full";
		string harvestYear = wine.harvestYear.ToString();
		dateMade.id = harvestMonth;
		dateMade.DynamicSetText(false);

		string localisedText = dateMadeText.text;
		dateMadeText.text = localisedText + " " + harvestYear;
	}
}
