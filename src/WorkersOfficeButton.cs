/*
 * Controls the panel of office action buttons and which of them are visible.
 * ShowAllResearchedButtons toggles the panel, deselecting the current OfficeButtons tool each time
 * and hiding every tooltip when the panel closes. When an OfficeItems research coroutine ends, it
 * calls ActivateIcon, which records the action type in activatedTypes and enables the matching
 * button or buttons. ActivatedTypes rebuilds visibility from that list. The shears button has no
 * activation method here, so it keeps the state the scene gives it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorkersOfficeButton : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. OfficeItems.StartResearch uses it to reveal buttons after research finishes.
    /// </summary>
    public static WorkersOfficeButton instance;

    [SerializeField] private GameObject buttonParent;
    [SerializeField] private GameObject shearsButton;
    [SerializeField] private GameObject fruitflyButton;
    [SerializeField] private GameObject phylloxeraButton;
    [SerializeField] private GameObject fastHarvestButton;
    [SerializeField] private GameObject prepareFieldButton;
    [SerializeField] private GameObject trimFoliageButton;
    [SerializeField] private GameObject optimiseFoliageButton;
    [SerializeField] private GameObject clearForestButton;
    [SerializeField] private GameObject plantForestButton;
    [SerializeField] private GameObject fertiliseVinesButton;

    /// <summary>
    /// Read from the button objects in Awake. Each button must carry a DynamicTooltip, because
    /// GetComponent returns null when it is missing and HideAllTooltips calls every one of them.
    /// </summary>
    private DynamicTooltip shearsTooltip;
    private DynamicTooltip fruitflyTooltip;
    private DynamicTooltip phylloxeraTooltip;
    private DynamicTooltip fastHarvestTooltip;
    private DynamicTooltip prepareFieldTooltip;
    private DynamicTooltip trimFoliageTooltip;
    private DynamicTooltip optimiseFoliageTooltip;
    private DynamicTooltip clearForestTooltip;
    private DynamicTooltip plantForestTooltip;
    private DynamicTooltip fertiliseVinesTooltip;

    /// <summary>
    /// True means the next ShowAllResearchedButtons call opens the panel. The value flips after
    /// each call.
    /// </summary>
    private bool openOfficeButtons;

    /// <summary>
    /// Action types whose research has finished. Each type is held at most once, because
    /// ActivateIcon checks Contains before adding.
    /// </summary>
    [HideInInspector] public List<ActionTypes> activatedTypes = new List<ActionTypes>();

    private void Awake()
    {
        instance = this;

        SetTooltips();
    }

    // Set the tooltip variables for each button
    private void SetTooltips()
    {
        shearsTooltip = shearsButton.GetComponent<DynamicTooltip>();
        fruitflyTooltip = fruitflyButton.GetComponent<DynamicTooltip>();
        phylloxeraTooltip = phylloxeraButton.GetComponent<DynamicTooltip>();
        fastHarvestTooltip = fastHarvestButton.GetComponent<DynamicTooltip>();
        prepareFieldTooltip = prepareFieldButton.GetComponent<DynamicTooltip>();
        trimFoliageTooltip = trimFoliageButton.GetComponent<DynamicTooltip>();
        optimiseFoliageTooltip = optimiseFoliageButton.GetComponent<DynamicTooltip>();
        clearForestTooltip = clearForestButton.GetComponent<DynamicTooltip>();
        plantForestTooltip = plantForestButton.GetComponent<DynamicTooltip>();
        fertiliseVinesTooltip = fertiliseVinesButton.GetComponent<DynamicTooltip>();
    }

    // Hide all the tooltips for the buttons
    private void HideAllTooltips()
    {
        shearsTooltip.HideTooltip();
        fruitflyTooltip.HideTooltip();
        phylloxeraTooltip.HideTooltip();
        fastHarvestTooltip.HideTooltip();
        prepareFieldTooltip.HideTooltip();
        trimFoliageTooltip.HideTooltip();
        optimiseFoliageTooltip.HideTooltip();
        clearForestTooltip.HideTooltip();
        plantForestTooltip.HideTooltip();
        fertiliseVinesTooltip.HideTooltip();
    }

    /// <summary>
    /// This runs in Start, after every Awake, so OfficeButtons.instance is already set. Since
    /// openOfficeButtons starts false, this first call hides the panel and tooltips and sets the
    /// flag to true, so the player's first toggle opens the panel.
    /// </summary>
    private void Start()
    {
        ShowAllResearchedButtons();
    }

    /* Test if any of the buttons have been activated and to turn them on */
    public void ActivatedTypes()
    {
        // Hides every researched action button first, so any type not in activatedTypes ends up
        // hidden.
        DeactivateAllActions();

        // Calling ActivateIcon inside this loop is safe. Every type here is already in the list,
        // so ActivateIcon never adds to it during the loop.
        foreach (ActionTypes actionType in activatedTypes)
        {
            ActivateIcon(actionType);
        }
    }

    /* Hide all the action buttons at the start - they need to be researched first */
    public void DeactivateAllActions()
    {
        ActivateFruitfly(false);
        ActivatePhylloxera(false);
        ActivateFastHarvest(false);
        ActivatePrepareField(false);
        ActivateTrimFoliage(false);
        ActivateOptimiseFoliage(false);
        ActivateClearForest(false);
        ActivatePlantForest(false);
        ActivateFertiliseVines(false);
    }

    /* This is the main method - just show all the action buttons, and toggle if we need to show them */
    public void ShowAllResearchedButtons()
    {
        // Trace: with openOfficeButtons true, the panel is shown, no tooltips are hidden and the
        // flag becomes false. The next call hides the panel and the tooltips and sets the flag
        // back to true.
        buttonParent.SetActive(openOfficeButtons);
        OfficeButtons.instance.DeactivateSelectedIcon();

        if (!openOfficeButtons)
        {
            HideAllTooltips();
        }

        openOfficeButtons = !openOfficeButtons;
    }

    // Used by the tutorial just to make sure the action buttons are not turned on
    public void DeactivateResearchButtons()
    {
        buttonParent.SetActive(false);
        OfficeButtons.instance.DeactivateSelectedIcon();
        // Set to true so the next ShowAllResearchedButtons call reopens the panel after it was
        // closed here.
        openOfficeButtons = true;
    }
    
    // Turn off and on the method icon buttons - state will change when research is complete
    public void ActivateFruitfly(bool activate)
    {
        fruitflyButton.SetActive(activate);
    }

    public void ActivatePhylloxera(bool activate)
    {
        phylloxeraButton.SetActive(activate);
    }

    public void ActivateFastHarvest(bool activate)
    {
        fastHarvestButton.SetActive(activate);
    }

    public void ActivatePrepareField(bool activate)
    {
        prepareFieldButton.SetActive(activate);
    }

    public void ActivateTrimFoliage(bool activate)
    {
        trimFoliageButton.SetActive(activate);
    }

    public void ActivateOptimiseFoliage(bool activate)
    {
        optimiseFoliageButton.SetActive(activate);
    }
    
    public void ActivateClearForest(bool activate)
    {
        clearForestButton.SetActive(activate);
    }

    public void ActivatePlantForest(bool activate)
    {
        plantForestButton.SetActive(activate);
    }

    public void ActivateFertiliseVines(bool activate)
    {
        fertiliseVinesButton.SetActive(activate);
    }

    // When one of the actions is finished with reseach, turn on the method icon buttons - state will change when research is complete
    public void ActivateIcon(ActionTypes actionType)
    {
        // Unknown types are recorded too, even though the switch below only logs them.
        if (!activatedTypes.Contains(actionType))
        {
            activatedTypes.Add(actionType);
        }

        switch (actionType)
        {
            // Pesticide research unlocks both the fruit fly and phylloxera buttons, matching
            // OfficeButtons.StartResearch.
            case ActionTypes.PesticideTreatment:
                ActivateFruitfly(true);
                ActivatePhylloxera(true);
                break;
            case ActionTypes.FastHarvest:
                ActivateFastHarvest(true);
                break;
            case ActionTypes.PreparePlanting:
                ActivatePrepareField(true);
                break;
            case ActionTypes.TrimFoliage:
                ActivateTrimFoliage(true);
                break;
            case ActionTypes.OptimiseFoliage:
                ActivateOptimiseFoliage(true);
                break;
            case ActionTypes.ClearForest:
                ActivateClearForest(true);
                break;
            case ActionTypes.PlantForest:
                ActivatePlantForest(true);
                break;
            case ActionTypes.FertiliseVines:
                ActivateFertiliseVines(true);
                break;
            default:
                print("Unknown action: " + actionType);
                break;
        }
    }
}
