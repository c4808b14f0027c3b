/*
 * Central controller for the office action tools. It holds one manager per action, tracks which
 * action is toggled on, and keeps the last clicked manager as the selection. Most click handlers
 * deactivate a different previously selected manager, flip that action's flag and pass the new
 * value to ClickedIcon. Fast harvest and field preparation are different: they check that the
 * action is available and affordable, then confirm through a shared popup before starting the
 * cooldown and running the action. Escape clicks any active tool again to turn it off, and
 * StartResearch sends research durations to the matching managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfficeButtons : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The managers' DeactivateObject overrides write the active flags back through
    /// it.
    /// </summary>
    public static OfficeButtons instance;

    public const float FRUIT_FLY_EFFECTIVE = 10f;
    public const float PHYLLOXERA_EFFECTIVE_NUM_YEARS = 1f;
    /// <summary>
    /// Each manager copies its price into its cost field in Awake. SpriteOfficeManager.GetCost
    /// reports zero once WineMarketManager.IsFerreRatingMax is true, while PlantForestOfficeManager
    /// overrides that and always returns its full cost.
    /// </summary>
    public const float FRUITFLY_TREATMENT_COST = 5000f;
    public const float PHYLLOXERA_TREATMENT_COST = 2000f;
    public const float FAST_HARVEST_COST = 1000f;
    public const float PREPARE_FOR_PLANTING_COST = 2500f;
    public const float TRIM_FOLIAGE_COST = 3000f;
    public const float OPTIMISE_FOLIAGE_COST = 5000f;
    public const float CLEAR_FOREST_COST = 50000f;
    public const float PLANT_FOREST_COST = 25000f;
    public const float FERTILISE_VINES_COST = 5000f;

    /// <summary>
    /// These must be assigned in the Inspector, because the click handlers and StartResearch call
    /// them directly.
    /// </summary>
    public AbstractOfficeManager shearsManager;
    public AbstractOfficeManager fruitFlyTreatmentManager;
    public AbstractOfficeManager phylloxeraTreatmentManager;
    public AbstractOfficeManager fastHarvestManager;
    public AbstractOfficeManager preparePlantingManager;
    public AbstractOfficeManager trimFoliageManager;
    public AbstractOfficeManager optimiseFoliageManager;
    public AbstractOfficeManager clearForestManager;
    public AbstractOfficeManager plantForestManager;
    public AbstractOfficeManager fertilseVinesManager;

    /// <summary>
    /// One toggle per action. A click flips the flag and hands it to the manager's ClickedIcon, and
    /// a manager's DeactivateObject sets its own flag back to false. Fast harvest has no flag here.
    /// </summary>
    [HideInInspector] public bool shearsActive;
    [HideInInspector] public bool fruitFlyTreatmentActive;
    [HideInInspector] public bool phylloxeraTreatmentActive;
    [HideInInspector] public bool preparePlantingActive;
    [HideInInspector] public bool trimFoliageActive;
    [HideInInspector] public bool optimiseFoliageActive;
    [HideInInspector] public bool clearForestActive;
    [HideInInspector] public bool plantForestActive;
    [HideInInspector] public bool fertiliseVinesActive;

    /// <summary>
    /// These control whether the confirmation popup appears before a fast harvest or field
    /// preparation. Each one is refreshed from the popup's askAgain value whenever that flow closes
    /// the popup.
    /// </summary>
    [HideInInspector] public bool askAgainFastHarvest = true;
    [HideInInspector] public bool askAgainPrepareField = true;

    /// <summary>
    /// The manager of the most recently clicked action, which is null until the first click.
    /// Clicking a different action calls DeactivateObject on this one first.
    /// </summary>
    private AbstractOfficeManager selectedIcon;

    private void Awake() 
    {
        instance = this;
        Reset();
    }

    public void Reset()
    {
        shearsActive = false;
        fruitFlyTreatmentActive = false;
        phylloxeraTreatmentActive = false;
        preparePlantingActive = false;
        trimFoliageActive = false;
        optimiseFoliageActive = false;
        clearForestActive = false;
        plantForestActive = false;
        fertiliseVinesActive = false;
    }

    /// <summary>
    /// Fast harvest has no toggle flag, so it never makes this return true.
    /// </summary>
    public bool IsAnyButtonActive()
    {
        return shearsActive || fruitFlyTreatmentActive || phylloxeraTreatmentActive || preparePlantingActive
            || trimFoliageActive || optimiseFoliageActive || clearForestActive || plantForestActive || fertiliseVinesActive;
    }

    /// <summary>
    /// Does nothing before the first click. The reference is kept afterwards, so GetSelectedCost
    /// still returns that tool's cost.
    /// </summary>
    public void DeactivateSelectedIcon()
    {
        if (selectedIcon != null)
        {
            selectedIcon.DeactivateObject();
        }
    }

    /// <summary>
    /// Precondition: a click handler must already have set selectedIcon.
    /// </summary>
    public float GetSelectedCost()
    {
        return selectedIcon.GetCost();
    }

    #region Icon Clicks

    /// <summary>
    /// Shears can only be turned on once its cooldown has finished, but it can always be turned
    /// off. Turning it off also stops its animation and hides its particles.
    /// </summary>
    public void ClickedShears()
    {
        // Deactivation is skipped when the same action is clicked again, so a second click toggles
        // it off through ClickedIcon instead of just hiding it.
        if (selectedIcon != null && !(selectedIcon is ShearsOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }

        if (shearsManager.CooldownFinished || shearsActive)
        {
            shearsActive = !shearsActive;
            selectedIcon = shearsManager;

            if (!shearsActive)
            {
                shearsManager.StopAnimation();
            }

            shearsManager.ClickedIcon(shearsActive);
        }

    }

    public void ClickFruitFlyTreatment()
    {
        if (selectedIcon != null && !(selectedIcon is FruitflyOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }
        fruitFlyTreatmentActive = !fruitFlyTreatmentActive;
        selectedIcon = fruitFlyTreatmentManager;
        selectedIcon.ClickedIcon(fruitFlyTreatmentActive);
    }

    public void ClickPhylloxeraTreatment()
    {
        if (selectedIcon != null && !(selectedIcon is PhylloxeraOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }
        phylloxeraTreatmentActive = !phylloxeraTreatmentActive;
        selectedIcon = phylloxeraTreatmentManager;
        selectedIcon.ClickedIcon(phylloxeraTreatmentActive);
    }

    /// <summary>
    /// This is a one-shot action rather than a toggle. It checks manual availability and funds,
    /// then either asks for confirmation or runs the harvest immediately.
    /// </summary>
    public void ClickFastHarvest()
    {
        if (selectedIcon != null && !(selectedIcon is FastHarvestOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }

        // This must be set before GetSelectedCost, so the cost read below belongs to fast harvest.
        selectedIcon = fastHarvestManager;

        // Only can activate this icon manually
        if (fastHarvestManager.manuallyActivated)
        {
            float moneyCost = instance.GetSelectedCost();
            if (Money.instance.CanAfford(moneyCost))
            {
                if (askAgainFastHarvest)
                {
                    AreYouSureDontAskAgain.instance.OpenPopup();
                    Button yesButton = AreYouSureDontAskAgain.instance.GetYesButton();
                    // The popup's buttons are shared with the prepare-planting flow. Old listeners
                    // are removed before adding this flow's handlers; otherwise a single click
                    // would also run the other action.
                    yesButton.onClick.RemoveAllListeners();
                    yesButton.onClick.AddListener(ClickYesFastHarvest);

                    Button noButton = AreYouSureDontAskAgain.instance.GetNoButton();
                    noButton.onClick.RemoveAllListeners();
                    noButton.onClick.AddListener(ClickNoFastHarvest);

                }
                else
                {
                    ClickYesFastHarvest();
                }
            }
            else
            {
                YouCantAfford.instance.OpenPopup();
            }
        }

    }

    /// <summary>
    /// PlaySelected starts the cooldown before the harvest runs. The 'no' handler is then reused to
    /// store the askAgain choice and close the popup.
    /// </summary>
    private void ClickYesFastHarvest()
    {
        PlaySelected();

        ChateauNotification.instance.PerformHarvest(true);

        ClickNoFastHarvest();
    }

    private void ClickNoFastHarvest()
    {
        // This is also reached directly from ClickYesFastHarvest when no popup was opened; it then
        // reads the popup's current askAgain value.
        askAgainFastHarvest = AreYouSureDontAskAgain.instance.askAgain;
        AreYouSureDontAskAgain.instance.ClosePopup();
    }

    /// <summary>
    /// Follows the same availability, funds and confirmation flow as fast harvest, ending in
    /// GameManager.PrepareForNextGrowth.
    /// </summary>
    public void ClickPreparePlanting()
    {
        if (selectedIcon != null && !(selectedIcon is PreparePlantingOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }

        selectedIcon = preparePlantingManager;

        // Only can activate this icon manually
        if (preparePlantingManager.manuallyActivated)
        {
            float moneyCost = instance.GetSelectedCost();
            if (Money.instance.CanAfford(moneyCost))
            {
                if (askAgainPrepareField)
                {
                    AreYouSureDontAskAgain.instance.OpenPopup();
                    Button yesButton = AreYouSureDontAskAgain.instance.GetYesButton();
                    yesButton.onClick.RemoveAllListeners();
                    yesButton.onClick.AddListener(ClickYesPreparePlanting);

                    Button noButton = AreYouSureDontAskAgain.instance.GetNoButton();
                    noButton.onClick.RemoveAllListeners();
                    noButton.onClick.AddListener(ClickNoPreparePlanting);

                }
                else
                {
                    ClickYesPreparePlanting();
                }
            }
            else
            {
                YouCantAfford.instance.OpenPopup();
            }
        }

    }

    private void ClickYesPreparePlanting()
    {
        PlaySelected();

        // selectedIcon is still the prepare-planting manager here, so its action duration is the
        // one passed on.
        GameManager.instance.PrepareForNextGrowth(GetSelectedActionDuration());

        ClickNoPreparePlanting();
    }

    private void ClickNoPreparePlanting()
    {
        askAgainPrepareField = AreYouSureDontAskAgain.instance.askAgain;
        AreYouSureDontAskAgain.instance.ClosePopup();
    }

    public void ClickTrimFoliage()
    {
        if (selectedIcon != null && !(selectedIcon is TrimFoliageOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }
        trimFoliageActive = !trimFoliageActive;
        selectedIcon = trimFoliageManager;
        selectedIcon.ClickedIcon(trimFoliageActive);
    }

    public void ClickOptimiseFoliage()
    {
        if (selectedIcon != null && !(selectedIcon is OptimiseFoliageOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }
        optimiseFoliageActive = !optimiseFoliageActive;
        selectedIcon = optimiseFoliageManager;
        selectedIcon.ClickedIcon(optimiseFoliageActive);
    }

    public void ClickClearForest()
    {
        if (selectedIcon != null && !(selectedIcon is ClearForestOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }
        clearForestActive = !clearForestActive;
        selectedIcon = clearForestManager;
        selectedIcon.ClickedIcon(clearForestActive);
    }

    public void ClickPlantForest()
    {
        if (selectedIcon != null && !(selectedIcon is PlantForestOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }
        plantForestActive = !plantForestActive;
        selectedIcon = plantForestManager;
        selectedIcon.ClickedIcon(plantForestActive);
    }

    public void ClickFertiliseVines()
    {
        if (selectedIcon != null && !(selectedIcon is FertiliseVinesOfficeManager))
        {
            selectedIcon.DeactivateObject();
        }
        fertiliseVinesActive = !fertiliseVinesActive;
        selectedIcon = fertilseVinesManager;
        selectedIcon.ClickedIcon(fertiliseVinesActive);
    }

    #endregion

    /// <summary>
    /// Escape cancels an active tool by calling its click handler again. For example, with
    /// trimFoliageActive true, ClickTrimFoliage sees that the selected icon is the same type and
    /// skips DeactivateObject. It then sets the flag to false and calls ClickedIcon(false).
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (shearsActive) ClickedShears();
            if (fruitFlyTreatmentActive) ClickFruitFlyTreatment();
            if (phylloxeraTreatmentActive) ClickPhylloxeraTreatment();
            if (preparePlantingActive) ClickPreparePlanting();
            if (trimFoliageActive) ClickTrimFoliage();
            if (optimiseFoliageActive) ClickOptimiseFoliage();
            if (clearForestActive) ClickClearForest();
            if (plantForestActive) ClickPlantForest();
            if (fertiliseVinesActive) ClickFertiliseVines();
        }
    }

    /// <summary>
    /// Returns true when nothing is selected; otherwise it returns the selected manager's cooldown
    /// state.
    /// </summary>
    public bool IsSelectedRechargeFinished()
    {
        if (selectedIcon == null) return true;

        return selectedIcon.CooldownFinished;
    }

    /// <summary>
    /// For the managers shown, PlayItem starts a new cooldown only if the previous one has
    /// finished.
    /// </summary>
    public void PlaySelected()
    {
        if (selectedIcon != null)
        {
            selectedIcon.PlayItem();
        }
    }

    public float GetSelectedActionDuration()
    {
        return selectedIcon.GetActionDuration();
    }

    /// <summary>
    /// PesticideTreatment researches both the fruit fly and phylloxera treatments, matching
    /// WorkersOfficeButton.ActivateIcon, which reveals both buttons. Unknown types are only logged.
    /// </summary>
    public void StartResearch(ActionTypes actionType, float duration)
    {
        switch (actionType)
        {
            case ActionTypes.PesticideTreatment:
                fruitFlyTreatmentManager.ResearchAction(duration);
                phylloxeraTreatmentManager.ResearchAction(duration);
                break;
            case ActionTypes.FastHarvest: fastHarvestManager.ResearchAction(duration); break;
            case ActionTypes.PreparePlanting: preparePlantingManager.ResearchAction(duration); break;
            case ActionTypes.TrimFoliage: trimFoliageManager.ResearchAction(duration); break;
            case ActionTypes.OptimiseFoliage: optimiseFoliageManager.ResearchAction(duration); break;
            case ActionTypes.ClearForest: clearForestManager.ResearchAction(duration); break;
            case ActionTypes.PlantForest: plantForestManager.ResearchAction(duration); break;
            case ActionTypes.FertiliseVines: fertilseVinesManager.ResearchAction(duration); break;
            default: print("Unknown action: " + actionType); break;
        }
    }
}
