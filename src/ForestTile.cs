/*
 * Runs a forest tile. It handles seasonal wildlife, a campfire at night, and the timed action that
 * turns the tile into plains. Season and day/night events, subscribed in OnEnable, drive
 * CheckAnimals, the wolf handlers and the campfire, and each of these works through coroutines
 * that end once their flag or daylight changes. CheckClearForest checks the selected office action
 * and funds, then starts ClearForest and StartCountdown together. The countdown keeps entryTime at
 * the seconds remaining so RestartClearForest can resume, and when the wait ends the tile becomes
 * plains and this object is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ForestTile : Tile {
    //----------------------------------------------------------------------
    // MEMBER VARIABLES

    public int forestIndex;

    private const float FOREST_MAINTENANCE = 300f;

    // Clear Forest Action
    [HideInInspector]
    public bool clearing;
    [HideInInspector]
    public bool clearForestIsRunning;
    private float startTime;
    [HideInInspector]
    public float entryTime;
    [HideInInspector]
    public float actionDuration;
    [HideInInspector]
    public float progressBarStartVal;

    [SerializeField]
    private GameObject axe;
    [SerializeField]
    private Animator wolf;
    [SerializeField]
    private Animator deer;
    [SerializeField]
    private Light fireLight;

    [HideInInspector]
    public bool wolfIsPlaying;
    [HideInInspector]
    public bool deerIsPlaying;

    /// <summary>
    /// Animator bool parameter names, which must match the parameters in the wolf and deer
    /// controllers.
    /// </summary>
    private const string IS_SCARED = "isScared";
    private const string IS_SLEEPING = "isSleeping";
    private const string IS_HOWLING = "isHowling";

    /// <summary>
    /// Campfire intensity range: the flicker lerps between these, and ShowCampfire starts at the
    /// minimum.
    /// </summary>
    private const float MIN_LIGHT = 0.9f;
    private const float MAX_LIGHT = 2.9f;

    //----------------------------------------------------------------------
    //UNITY CALLBACKS

    protected override void Awake() {
        base.Awake();
        tileCost = 15000f;
        // Rolls animals for the season current at spawn, so a new tile has wildlife before the
        // next season event arrives.
        CheckAnimals(TimeController.instance.currentSeason);
    }

    protected override void Start() {
        base.Start();
        // Covers tiles spawned at night, which never receive the OnSunsetEnded event that normally
        // lights the fire.
        if (!DayNightController.isDay) {
            ShowCampfire();
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Each handler added here is removed in OnDisable, so a disabled or destroyed tile stops
        // receiving these static events.
        TimeController.OnSeasonChanged += CheckAnimals;
        DayNightController.OnSunriseStarted += SunriseWolf;
        DayNightController.OnSunsetEnded += SunsetWolf;
        DayNightController.OnSunriseStarted += HideCampfire;
        DayNightController.OnSunsetEnded += ShowCampfire;
    }

    protected override void OnDisable() {
        base.OnDisable();
        TimeController.OnSeasonChanged -= CheckAnimals;
        DayNightController.OnSunriseStarted -= SunriseWolf;
        DayNightController.OnSunsetEnded -= SunsetWolf;
        DayNightController.OnSunriseStarted -= HideCampfire;
        DayNightController.OnSunsetEnded -= ShowCampfire;
    }

    //----------------------------------------------------------------------
    // PRIVATE METHODS

    protected override void SetColourInfo() {
        if (!DayNightController.isDay) {
            ShowCampfire();
        }
    }

    private void ShowCampfire() {

        // Only filled tiles get a fire, and an unassigned fireLight makes this do nothing.
        if (fireLight != null && IsFilled) {
            fireLight.intensity = MIN_LIGHT;
            fireLight.gameObject.SetActive(true);
            StartCoroutine(StartCampfireFlicker());
        }
    }

    private IEnumerator StartCampfireFlicker() {

        // Runs until day. Each pass waits 0 to 0.2 s, then samples Perlin noise at a random x and
        // the current time. A noise of 0.5 gives 0.9 + 0.5 × 2.0 = 1.9, and Mathf.Lerp clamps the
        // factor, keeping intensity within 0.9 to 2.9.
        while (!DayNightController.isDay) {

            float val = Random.Range(0f, 0.2f);
            yield return new WaitForSeconds(val);

            float random = Random.Range(0f, 150f);

            float noise = Mathf.PerlinNoise(random, Time.time);
            fireLight.intensity = Mathf.Lerp(MIN_LIGHT, MAX_LIGHT, noise);
        }

        // Switching off here means daylight ends the fire even without the sunrise event.
        HideCampfire();
    }

    private void HideCampfire() {
        if (fireLight != null) {
            fireLight.gameObject.SetActive(false);
        }
    }

    //----------------------------------------------------------------------

    private void CheckAnimals(Seasons season) {
        // Spring removes any wolf and autumn removes any deer. Summer and winter only roll for the
        // animal that season keeps and leave an existing one in place.
        switch (season) {
            case Seasons.Spring:
                ActivateWolf(false);
                ChanceOfDeer();
                break;
            case Seasons.Summer:
                ChanceOfDeer();
                break;
            case Seasons.Autumn:
                ActivateDeer(false);
                ChanceOfWolf();
                break;
            case Seasons.Winter:
                ChanceOfWolf();
                break;
            default:
                break;
        }
    }

    //----------------------------------------------------------------------

    private void ChanceOfDeer() {
        // An animal already playing is kept, so repeated season events never stack a second
        // DeerActions loop. Otherwise the deer appears when Random.value exceeds 0.5, about half
        // the time.
        if (deerIsPlaying == false) {

            if (Random.value > 0.5f) {
                ActivateDeer(true);
                StartCoroutine(DeerActions());
            }

        }
    }

    private IEnumerator DeerActions() {

        // deerIsPlaying is checked only after each scare, so deactivating the deer ends the loop
        // once the current wait finishes.
        while (deerIsPlaying) {

            // Integer Range excludes the upper bound, so the pause is 8 to 19 seconds.
            int waitTime = Random.Range(8, 20);
            yield return new WaitForSeconds(waitTime);

            // isScared is held true for exactly one frame, acting as a pulse the animator can
            // react to.
            deer.SetBool(IS_SCARED, true);
            yield return null;
            deer.SetBool(IS_SCARED, false);
        }
    }

    private void ActivateDeer(bool activate) {
        deerIsPlaying = activate;
        deer.gameObject.SetActive(activate);
    }

    //----------------------------------------------------------------------

    private void ChanceOfWolf() {
        if (wolfIsPlaying == false) {

            if (Random.value > 0.5f) {
                ActivateWolf(true);

                // A wolf that appears by day starts asleep; at night it goes straight to the
                // howling loop.
                if (DayNightController.isDay) {
                    wolf.SetBool(IS_SLEEPING, true);
                    wolf.SetBool(IS_HOWLING, false);
                }
                else {
                    StartCoroutine(WaitForHowling());
                }
            }
        }
    }

    private IEnumerator WaitForHowling() {
        bool isFirstLoop = true;

        // Wakes the wolf first, then holds 4 s on the first pass before any howl.
        wolf.SetBool(IS_SLEEPING, false);

        // Exits when the wolf is removed or day begins; SunsetWolf starts a fresh loop at the next
        // dusk.
        while (wolfIsPlaying && !DayNightController.isDay) {
            if (isFirstLoop) {
                isFirstLoop = false;
                yield return new WaitForSeconds(4f);
            }

            // Values up to 0.8 do not yield, so draws repeat within the same frame until one
            // exceeds 0.8. With 0.9 the wolf howls for 1.8 s and then rests 4.5 s.
            float val = Random.value;

            if (val > 0.8f) {
                wolf.SetBool(IS_HOWLING, true);
                yield return new WaitForSeconds(2f * val);

                wolf.SetBool(IS_HOWLING, false);
                yield return new WaitForSeconds(5f * val);
            }
        }
    }

    private void ActivateWolf(bool activate) {
        wolfIsPlaying = activate;
        wolf.gameObject.SetActive(activate);
    }

    //----------------------------------------------------------------------

    private void SunriseWolf() {
        // The running howl loop sees daylight on its next check and stops.
        if (wolfIsPlaying) {
            wolf.SetBool(IS_SLEEPING, true);
            wolf.SetBool(IS_HOWLING, false);
        }
    }

    private void SunsetWolf() {
        if (wolfIsPlaying) {
            StartCoroutine(WaitForHowling());
        }
    }

    //----------------------------------------------------------------------
    // PUBLIC METHODS

    public void CheckClearForest() {

        OfficeButtons _officeButtons = OfficeButtons.instance;

        // Starts only if no clear is pending, the tile is filled, and the clear-forest action is
        // selected with its recharge finished.
        if (!clearing && IsFilled
            && _officeButtons.clearForestActive
            && _officeButtons.IsSelectedRechargeFinished()) {

            float clearingCost = OfficeButtons.instance.GetSelectedCost();
            if (Money.instance.CanAfford(clearingCost)) {
                _officeButtons.PlaySelected();
                clearing = true;

                // One duration drives the progress bar, the clearing wait and the countdown,
                // keeping the bar and the swap in step.
                actionDuration = _officeButtons.GetSelectedActionDuration();
                actionProgressBar.StartProgressBar(actionDuration);

                StartCoroutine(ClearForest(actionDuration));
                StartCoroutine(StartCountdown(actionDuration));

                // Charged only after the action is played and both coroutines have started.
                Money.instance.PayForWorkersAction(clearingCost);

            }
            else {
                YouCantAfford.instance.OpenPopup();
            }

        }
    }

    private IEnumerator ClearForest(float numSeconds) {

        clearForestIsRunning = true;
        // Recording startTime here lets StartCountdown turn elapsed time into time remaining.
        startTime = Time.time;

        axe.SetActive(true);

        yield return new WaitForSeconds(numSeconds);

        axe.SetActive(false);
        // The swap happens before the label, reroll button and tooltips are refreshed. This tile
        // is dropped from the owned list and destroyed last.
        TileManager.instance.SwapTile(Coordinate, TileTypes.Plains);

        SetTileNameText();
        prePlantInfo.SetRerollButtonInteractable(Coordinate);
        SetTooltips();

        // Clearing the flag lets StartCountdown exit on its next frame.
        clearForestIsRunning = false;

        TileManager.instance.RemoveOwnedTile(this);
        Destroy(gameObject);
    }


    private IEnumerator StartCountdown(float numSeconds) {

        while (clearForestIsRunning) {
            // Equals numSeconds minus elapsed time: started at 100 s with 10 s, at 104 s this
            // gives 100 − (104 − 10) = 6.
            entryTime = startTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    public void RestartClearForest() {
        // Resumes with entryTime, the remaining seconds, as the wait for fresh ClearForest and
        // StartCountdown runs, which also reset startTime.
        actionProgressBar.RestartProgressBar(actionDuration, progressBarStartVal);

        StartCoroutine(ClearForest(entryTime));
        StartCoroutine(StartCountdown(entryTime));
    }

    public float GetProgressBarStartVal() {
        return actionProgressBar.progressBarStartVal;
    }

    protected override void SetPrePlantAttributes() {
        prePlantInfo.SetPositiveAttributes(0, 0f, 0);
    }

    public override float GetMonthsMaintenanceCost() {
        return FOREST_MAINTENANCE;
    }
}
