/*
 * Shows one researchable action: its money cost, research time and renown cost, a status label,
 * and a research button gated by the chateau level. Awake takes the three numbers from the action
 * type and writes them to the texts, while OnEnable and Reset re-apply the level lock.
 * ResearchAction checks funds and renown, pays both and starts the research in OfficeButtons, and
 * SetResearch marks the action done without paying. These paths share haveResearched, which keeps
 * the button disabled once it is set.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class SetActionInfo : MonoBehaviour {

	// Public
	public const float PESTICIDE_TREATMENT_RESEARCH = 20000f;
	public const float FAST_HARVEST_RESEARCH = 10000f;
	public const float PREPARE_FOR_PLANTING_RESEARCH = 50000f;
	public const float TRIM_FOLIAGE_RESEARCH = 50000f;
	public const float OPTIMISE_FOLIAGE_RESEARCH = 75000f;
	public const float CLEAR_FOREST_RESEARCH = 25000f;
	public const float PLANT_FOREST_RESEARCH = 50000f;
	public const float FERTILISE_VINES_RESEARCH = 50000f;

	// Editor
	[SerializeField] private ActionTypes action;
	[SerializeField] private Text actionCostText;
	[SerializeField] private Text researchTimeText;
	[SerializeField] private Text renownCostText;
	[SerializeField] private SetTranslatedText statusText;
	[SerializeField] private GameObject insufficientFundsText;
	[SerializeField] private GameObject insufficientRenownText;
	[SerializeField] private GameObject lockedText;

	// Private
	private Button researchButton;
	private float cost;
	private int duration;
	private int renownCost;
	private bool haveResearched;
	
	// Constants
	private const string STATUS = "Status";
	private const int PESTICIDE_RESEARCH_DURATION = 6;
	private const int FAST_HARVEST_RESEARCH_DURATION = 1;
	private const int PREPARE_FOR_PLANTING_RESEARCH_DURATION = 10;
	private const int TRIM_FOLIAGE_RESEARCH_DURATION = 3;
	private const int OPTIMISE_FOLIAGE_RESEARCH_DURATION = 3;
	private const int CLEAR_FOREST_RESEARCH_DURATION = 3;
	private const int PLANT_FOREST_RESEARCH_DURATION = 3;
	private const int FERTILISE_RESEARCH_DURATION = 6;
	private const int PESTICIDE_RENOWN = 25;
	private const int FAST_HARVEST_RENOWN = 5;
	private const int PREPARE_FOR_PLANTING_RENOWN = 30;
	private const int TRIM_FOLIAGE_RENOWN = 5;
	private const int OPTIMISE_FOLIAGE_RENOWN = 25;
	private const int CLEAR_FOREST_RENOWN = 10;
	private const int PLANT_FOREST_RENOWN = 10;
	private const int FERTILISE_RENOWN = 20;

	private void OnEnable () {
		SetLockedMethod();
	}

	public ActionTypes GetActionType () {
		return action;
	}

	/// <summary>
	/// Fetches the button itself in case Awake has not run yet, as happens when the object has
	/// never been active.
	/// </summary>
	public void SetResearch () {
		if (researchButton == null) {
			researchButton = GetComponentInChildren<Button>();
		}
		haveResearched = true;
		UpdateStatus();
		researchButton.interactable = false;
	}

	private void SetLockedMethod () {
		if (researchButton == null) {
			researchButton = GetComponentInChildren<Button>();
		}
		int currentLevel = GameManager.instance.currentChateauLevel;
		researchButton.gameObject.SetActive(true);
		// Level-two items unlock at chateau level 2 or 3 and level-three items only at level 3.
		// Any other action is not locked here and only has its button shown.
		if (IsLevelTwoItem()) {
			if ( currentLevel == 2 || currentLevel == 3) {
				LockMethod(false);
			} else {
				LockMethod(true);
			}
		}
		if (IsLevelThreeItem()) {
			if (currentLevel == 3) {
				LockMethod(false);
			} else {
				LockMethod(true);
			}
		}
	}

	private void LockMethod (bool lockMethod) {
		lockedText.SetActive(lockMethod);
		// A researched action keeps its button disabled even when the level unlocks it; only the
		// locked text follows the level.
		if (!haveResearched) {
			researchButton.interactable = !lockMethod;
		}
	}

	private bool IsLevelTwoItem () {
		bool isLevelTwoItem = false;
		if (action == ActionTypes.OptimiseFoliage ||
			action == ActionTypes.ClearForest) {
			isLevelTwoItem = true;
		}
		return isLevelTwoItem;
	}

	private bool IsLevelThreeItem () {
		bool isLevelThreeItem = false;
		if (action == ActionTypes.PreparePlanting ||
			action == ActionTypes.FertiliseVines ||
			action == ActionTypes.PlantForest) {
			isLevelThreeItem = true;
		}
		return isLevelThreeItem;
	}

	private void Awake () {
		// Money.instance must already exist at this point, because its culture is read here.
		CultureInfo culture = Money.instance.culture;
		researchButton = GetComponentInChildren<Button>();
		switch (action) {
			case ActionTypes.PesticideTreatment:
				cost = PESTICIDE_TREATMENT_RESEARCH;
				duration = PESTICIDE_RESEARCH_DURATION;
				renownCost = PESTICIDE_RENOWN;
				break;
			case ActionTypes.FastHarvest:
				cost = FAST_HARVEST_RESEARCH;
				duration = FAST_HARVEST_RESEARCH_DURATION;
				renownCost = FAST_HARVEST_RENOWN;
				break;
			case ActionTypes.PreparePlanting:
				cost = PREPARE_FOR_PLANTING_RESEARCH;
				duration = PREPARE_FOR_PLANTING_RESEARCH_DURATION;
				renownCost = PREPARE_FOR_PLANTING_RENOWN;
				break;
			case ActionTypes.TrimFoliage:
				cost = TRIM_FOLIAGE_RESEARCH;
				duration = TRIM_FOLIAGE_RESEARCH_DURATION;
				renownCost = TRIM_FOLIAGE_RENOWN;
				break;
			case ActionTypes.OptimiseFoliage:
				cost = OPTIMISE_FOLIAGE_RESEARCH;
				duration = OPTIMISE_FOLIAGE_RESEARCH_DURATION;
				renownCost = OPTIMISE_FOLIAGE_RENOWN;
				break;
			case ActionTypes.ClearForest:
				cost = CLEAR_FOREST_RESEARCH;
				duration = CLEAR_FOREST_RESEARCH_DURATION;
				renownCost = CLEAR_FOREST_RENOWN;
				break;
			case ActionTypes.PlantForest:
				cost = PLANT_FOREST_RESEARCH;
				duration = PLANT_FOREST_RESEARCH_DURATION;
				renownCost = PLANT_FOREST_RENOWN;
				break;
			case ActionTypes.FertiliseVines:
				cost = FERTILISE_VINES_RESEARCH;
				duration = FERTILISE_RESEARCH_DURATION;
				renownCost = FERTILISE_RENOWN;
				break;
			// An action not listed leaves cost, duration and renown at 0, and these zeros are then
			// displayed.
			default:
				print("Unknown action: " + action);
				break;
		}
		// "C0" formats the cost as currency with no decimal places, in Money's culture.
		actionCostText.text = cost.ToString("C0", culture);
		researchTimeText.text = duration.ToString();
		renownCostText.text = renownCost.ToString();
		UpdateStatus();
	}

	public void Reset () {
		insufficientFundsText.SetActive(false);
		insufficientRenownText.SetActive(false);
		SetLockedMethod();
	}

	private void UpdateStatus () {
		statusText.id = haveResearched ? "StatusFour" : "StatusOne";
		statusText.DynamicSetText(false);
	}

	public void ResearchAction () {
		// Each warning shows only its own shortfall, so a lack of money alone shows just the funds
		// warning. Nothing is paid in this branch.
		if (IsInsufficientFunds() || IsInsufficientRenown()) {
			insufficientFundsText.SetActive(IsInsufficientFunds());
			insufficientRenownText.SetActive(IsInsufficientRenown());
		} else {
			SFXManager.instance.PlayGameButton();
			Money.instance.PayForResearch(cost);
			GameManager.instance.PayWithRenown(renownCost);
			haveResearched = true;
			UpdateStatus();
			researchButton.interactable = false;
			// Starts the timed research with this action's duration, for example 6 for pesticide
			// treatment.
			OfficeButtons.instance.StartResearch(action, duration);
		}
	}

	private bool IsInsufficientFunds () {
		bool isInSufficient = true;
		// An equal amount counts as enough: a balance of exactly 25000 covers a cost of 25000.
		if (cost <= Money.instance.currentBalance) {
			isInSufficient = false;
		}
		return isInSufficient;
	}

	private bool IsInsufficientRenown () {
		bool isInSufficient = true;
		if (renownCost <= GameManager.instance.GetChateauRenown()) {
			isInSufficient = false;
		}
		return isInSufficient;
	}
}
