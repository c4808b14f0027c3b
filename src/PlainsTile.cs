/*
 * Runs a plains tile, which can either host a workers office or be turned back into forest.
 * CheckPlantForest checks the selected office action and funds, then runs PlantForest alongside
 * StartCountdown. StartCountdown keeps entryTime at the seconds remaining so RestartPlantForest
 * can resume, and at the end the tile becomes forest and is destroyed. ShowEmptyLot opens the
 * building popup, and AddBuilding records the office, which raises monthly upkeep from 200 to 700.
 */
using System.Collections;
using UnityEngine;

public class PlainsTile : Tile {
    private const float PLAINS_MAINTENANCE = 200f;

    [SerializeField]
    private GameObject workersOffice;
    [SerializeField]
    private GameObject fertiliser;

    /// <summary>
    /// Set by AddBuilding; it blocks the empty-lot popup and selects the higher maintenance.
    /// </summary>
    [HideInInspector]
    public bool builtWorkersOffice;


    // Plant Forest Action
    [HideInInspector]
    public bool planting;
    [HideInInspector]
    public bool plantForestIsRunning;
    private float startTime;
    [HideInInspector]
    public float entryTime;
    [HideInInspector]
    public float actionDuration;
    [HideInInspector]
    public float progressBarStartVal;

    //----------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();
        tileCost = 15000f;
    }

    //----------------------------------------------------------------------
    // PRIVATE METHODS

    protected override void SetColourInfo() { }

    protected override void OnEnable() {
        base.OnEnable();
    }

    protected override void OnDisable() {
        base.OnDisable();
    }

    //----------------------------------------------------------------------
    // PUBLIC METHODS

    public void CheckPlantForest() {

        OfficeButtons _officeButtons = OfficeButtons.instance;

        // Requires no planting in progress, a filled tile, and the plant-forest action selected
        // with its recharge finished.
        if (!planting && IsFilled
            && _officeButtons.plantForestActive
            && _officeButtons.IsSelectedRechargeFinished()) {

            float plantingCost = OfficeButtons.instance.GetSelectedCost();
            if (Money.instance.CanAfford(plantingCost)) {
                _officeButtons.PlaySelected();
                actionDuration = (_officeButtons.GetSelectedActionDuration());
                actionProgressBar.StartProgressBar(actionDuration);

                planting = true;

                StartCoroutine(PlantForest(actionDuration));
                StartCoroutine(StartCountdown(actionDuration));

                // Charged only after the action and both coroutines have started.
                Money.instance.PayForWorkersAction(plantingCost);
            }
            else {
                YouCantAfford.instance.OpenPopup();
            }

        }
    }

    public void RestartPlantForest() {
        actionProgressBar.RestartProgressBar(actionDuration, progressBarStartVal);

        // The remaining time becomes the new duration, and PlantForest resets startTime so the
        // countdown measures from the resume.
        StartCoroutine(PlantForest(entryTime));
        StartCoroutine(StartCountdown(entryTime));
    }

    public float GetProgressBarStartVal() {
        return actionProgressBar.progressBarStartVal;
    }

    private IEnumerator PlantForest(float numSeconds) {

        plantForestIsRunning = true;
        startTime = Time.time;

        fertiliser.SetActive(true);

        yield return new WaitForSeconds(numSeconds);

        // The forest replaces this tile at the same coordinate before the fertiliser is hidden and
        // the UI refreshed.
        TileManager.instance.SwapTile(
            Coordinate, TileTypes.Forest
        );

        fertiliser.SetActive(false);

        SetTileNameText();
        prePlantInfo.SetRerollButtonInteractable(Coordinate);
        SetTooltips();

        plantForestIsRunning = false;

        TileManager.instance.RemoveOwnedTile(this);
        Destroy(gameObject);
    }


    private IEnumerator StartCountdown(float numSeconds) {

        while(plantForestIsRunning) {
            // Equals numSeconds minus elapsed time: 8 s started at 50, read at 53, gives 50 − (53
            // − 8) = 5.
            entryTime = startTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    public void ShowEmptyLot() {

        // Opens only on a filled, non-white tile with no office while plant-forest mode is off.
        if (!builtWorkersOffice
            && !OfficeButtons.instance.plantForestActive
            && IsFilled
            && !isWhite) {

            // Moves the info canvas to height 2 above the tile, then shows it with the other
            // panels hidden.
            rectTrans.position = new Vector3(transform.position.x, 2f, transform.position.z);

            tileInfoCanvas.gameObject.SetActive(true);
            prePlantInfo.gameObject.SetActive(false);
            postPlantInfo.gameObject.SetActive(false);
            emptyLotInfo.gameObject.SetActive(false);
            emptyLotInfo.OpenPopup(this);
        }
    }

    public void AddBuilding(PlainsBuildingTypes selectedBuilding) {
        builtWorkersOffice = true;
        ActivateWorkersOffice();

        // Charges WORKERS_OFFICE_INITIAL after the office is shown.
        Money.instance.PayForConstruction(Money.WORKERS_OFFICE_INITIAL);
    }

    /// <summary>
    /// Shows the model only, without touching builtWorkersOffice or money.
    /// </summary>
    public void ActivateWorkersOffice() {
        workersOffice.SetActive(true);
    }

    protected override void SetPrePlantAttributes() {
        prePlantInfo.SetPositiveAttributes(0, 0f, 0);
    }

    //----------------------------------------------------------------------

    public override float GetMonthsMaintenanceCost() {
        return builtWorkersOffice ? 700f : PLAINS_MAINTENANCE;
    }

    public bool HasBuiltWorkersOffice() {
        return builtWorkersOffice;
    }
}
