/*
 * Runs the bottling menu that turns one stored wine into bottles. OpenMenu must be called to show
 * it: it keeps the wine, fills in a default name, bottle count and prices, and disables bottling
 * when the cellar lacks room. While the menu is enabled, changes on the bottle-shape and lid
 * swipers re-run UpdatePrices. PressBottleButton charges for the bottles, copies the chosen name,
 * bottle and lid onto the wine, passes it to the cellar and closes the menu.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class BottlingManager : AbstractMenu
{
	/// <summary>
	/// Assigned in Awake; the last BottlingManager to wake becomes the shared reference.
	/// </summary>
	public static BottlingManager instance;

	[SerializeField] CellarManager cellarManager;
	[SerializeField] InputField nameInput;
	[SerializeField] Text costPerBottle;
	[SerializeField] Text totalCost;
	[SerializeField] GameObject notEnoughRoomText;
	[SerializeField] CellarManager cellar;
	[SerializeField] Button bottleButton;

	/// <summary>
	/// A bottle costs BOTTLE plus CORK for a cork lid, or SCREW_CAP for any other lid type.
	/// </summary>
	const float BOTTLE = 2f;
	const float SCREW_CAP = 1f;
	const float CORK = 3f;

	int numBottles;
	ScreenSwipeBottleShape sSwipeBottle;
	ScreenSwipeLid sSwipeLid;
	Wine wine;
	string costPerBottleId;
	string totalCostId;

	void Awake()
	{
		instance = this;
		vertSlider = GetComponent<UpDownSlider>();

		sSwipeBottle = GetComponentInChildren<ScreenSwipeBottleShape>();
		sSwipeLid = GetComponentInChildren<ScreenSwipeLid>();

		costPerBottleId = costPerBottle.GetComponent<SetTranslatedText>().id;
		totalCostId = totalCost.GetComponent<SetTranslatedText>().id;

		notEnoughRoomText.SetActive(false);
		// The menu starts hidden; OpenMenu is what shows it.
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// Handlers are attached only while the menu is enabled, so swipes on a hidden menu don't
		// rewrite the price labels.
		ScreenSwipeBottleShape.OnBottleTypeChanged += UpdatePrices;
		ScreenSwipeLid.OnLidTypeChanged += UpdatePrices;

		Reset();
	}

	void OnDisable()
	{
		ScreenSwipeBottleShape.OnBottleTypeChanged -= UpdatePrices;
		ScreenSwipeLid.OnLidTypeChanged -= UpdatePrices;
	}

	void UpdatePrices()
	{
		LidInfo currentLidInfo = sSwipeLid.GetCurrentLidInfo();
		float lidCost = currentLidInfo.lidType == LidTypes.Cork ? CORK : SCREW_CAP;
		float totalCostPerBottle = lidCost + BOTTLE;
		// Example: a cork lid gives 3 + 2 = 5 per bottle, so 100 bottles cost 500, shown in the
		// currency format of Money's culture.
		float total = totalCostPerBottle * numBottles;

		costPerBottle.text = Localisation.instance.GetText(costPerBottleId) + " " + totalCostPerBottle.ToString("C", Money.instance.culture);
		totalCost.text = Localisation.instance.GetText(totalCostId) + " " + total.ToString("C", Money.instance.culture);
	}

	void Reset()
	{
		sSwipeBottle.Reset();

		sSwipeLid.Reset();
	}

	public void PressBottleButton()
	{
		// The cost is worked out again here, so the charge uses the lid selected at the moment of
		// the press.
		LidInfo currentLidInfo = sSwipeLid.GetCurrentLidInfo();
		float lidCost = currentLidInfo.lidType == LidTypes.Cork ? CORK : SCREW_CAP;
		float totalCostPerBottle = BOTTLE + lidCost;
		float total = totalCostPerBottle * numBottles;

		if (Money.instance.CanAfford(total))
		{		
			SFXManager.instance.PlayGameButton();

			wine.wineName = nameInput.text;
			BottleInfo currentBottleInfo = sSwipeBottle.GetCurrentBottleInfo();
			wine.bottleType = currentBottleInfo.bottleType;
			wine.lidType = currentLidInfo.lidType;

			Money.instance.PayForStorage(total);

			wine.isScrewcap = currentLidInfo.lidType == LidTypes.Cork ? false : true;
	
			// haveSold is false, so the new bottle entry is not put into its sold state.
			cellarManager.AddBottle(wine, false);

			Cancel();
		}
		else
		{
			YouCantAfford.instance.OpenPopup();
		}
	}

	public void Cancel()
	{
		SFXManager.instance.PlayGameButton();

		vertSlider.SlideDownKeepPause();
		isOpen = false;
	}

	public void OpenMenu(Wine wineToBottle)
	{
		// Reset runs before activation, and OnEnable runs it again if the menu was inactive.
		Reset();
		gameObject.SetActive(true);
		vertSlider.SlideUp();
		isOpen = true;
		SFXManager.instance.PlayBottlingPopup();
		wine = wineToBottle;

		string vineyardName = GameManager.instance.vineyardName;
		string grapeVarietyName = Localisation.instance.GetText(wine.grapeType + "Name");
		// The default name is the vineyard name, the localised grape name (looked up by grape type
		// plus "Name") and the harvest year, separated by spaces.
		string defaultWineName = vineyardName + " " + grapeVarietyName + " " + wine.harvestYear; 
		
		nameInput.text = defaultWineName;
		numBottles = wine.numBottles;
		UpdatePrices();

		bool enoughRoom = IsEnoughRoom();
		bottleButton.interactable = enoughRoom;
		notEnoughRoomText.SetActive(!enoughRoom);
	}

	bool IsEnoughRoom()
	{
		bool isEnoughRoom = false;
		// The whole batch must fit, and a count equal to the remaining space still counts as
		// enough room.
		if (numBottles <= cellar.GetBottleSpace())
		{
			isEnoughRoom = true;
		}

		return isEnoughRoom;
	}
}
