/*
 * Drives the chateau's floating notification icon and the yearly wine steps: harvest, crushing,
 * fermenting, pressing and ageing. Season changes from TimeController set canHarvest, and a click
 * on the chateau runs the first step whose flag is set. A harvest pays for the tiles, fills the
 * vats and runs a progress bar; when the bar finishes it creates wines, opens the harvest menu and
 * arms crushing. Each later step is armed by a SetEnd...Stage call, which swaps the icon and
 * starts a ten-second timer that opens the menu unless the Closed call stops it first. The time
 * left is kept in public fields so the Restart methods can resume it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChateauNotification : MonoBehaviour {
    /// <summary>
    /// Raised with the new canHarvest value whenever CanHarvest or PerformHarvest changes it;
    /// nothing happens if no listener is subscribed.
    /// </summary>
    public delegate void HarvestTime(bool canHarvest);
    public static event HarvestTime OnHarvestTime;

    /// <summary>
    /// Set in Awake; ChateauTile and other scripts reach the notification through this.
    /// </summary>
    public static ChateauNotification instance;

    /// <summary>
    /// Charged per harvested tile on a normal harvest; a fast harvest uses the office's selected
    /// cost instead.
    /// </summary>
    const float HARVEST_COST = 100f;

    /// <summary>
    /// Swapped onto the notification sprite to show which step the next click on the chateau will
    /// run.
    /// </summary>
    [SerializeField] Sprite harvestIcon;
    [SerializeField] Sprite crushIcon;
    [SerializeField] Sprite fermentIcon;
    [SerializeField] Sprite pressingIcon;
    [SerializeField] Sprite ageingIcon;
    CanvasGroup menuCanvasGroup;
    /// <summary>
    /// Filled in InitMenus from RootGO's managers; each menu's UpDownSlider is used to slide it
    /// into view.
    /// </summary>
    GameObject harvestMenu, crushingMenu, fermentMenu, pressingMenu, ageingMenu;
    UpDownSlider harvestMenuSlide, crushingMenuSlide, fermentMenuSlide, pressingMenuSlide, ageingMenuSlide;
    GameObject harvestUI;
    Slider harvestSlider;

    /// <summary>
    /// ClickedChateau and ReActivateNotification check these in the order harvest, crush, ferment,
    /// press, age, so an earlier flag wins if several are set.
    /// </summary>
    [HideInInspector] public bool canHarvest = false;
    /// <summary>
    /// Blocks a second harvest in the same autumn; CanHarvest clears it when the season turns to
    /// winter.
    /// </summary>
    [HideInInspector] public bool yearsHarvested = false;
    [HideInInspector] public bool canCrush = false;
    [HideInInspector] public bool canFerment = false;
    [HideInInspector] public bool canPress = false;
    [HideInInspector] public bool canAge = false;
    /// <summary>
    /// True while ShowProgressBar runs; StartCountdown loops on it and RestartHarvest only resumes
    /// when it is set.
    /// </summary>
    [HideInInspector] public bool harvestIsRunning;
    /// <summary>
    /// Seconds left in the running harvest, updated each frame by StartCountdown; RestartHarvest
    /// passes it back in as the countdown length.
    /// </summary>
    [HideInInspector] public float harvestEntryTime;
    /// <summary>
    /// Last progress bar value, saved each frame and put back on the slider by RestartHarvest.
    /// </summary>
    [HideInInspector] public float harvestProgressBarStartVal;
    [HideInInspector] public bool fastHarvest;
    [HideInInspector] public bool crushWaitIsRunning = false;
    /// <summary>
    /// Seconds left before the crush menu opens by itself, kept current by StartCrushWaitCountdown
    /// and reused by RestartAutoShowMenu; the ferment, press and age pairs below work the same way.
    /// </summary>
    [HideInInspector] public float crushWaitTime;
    [HideInInspector] public bool fermentWaitIsRunning = false;
    [HideInInspector] public float fermentWaitTime;
    [HideInInspector] public bool pressWaitIsRunning = false;
    [HideInInspector] public float pressWaitTime;
    [HideInInspector] public bool ageWaitIsRunning = false;
    [HideInInspector] public float ageWaitTime;
    /// <summary>
    /// Time.time when each auto-show wait began; the countdowns measure the time left from these.
    /// </summary>
    float crushWaitStartTime, fermentWaitStartTime, pressWaitStartTime, ageWaitStartTime;
    float startTime;
    bool notificationActive;
    Transform mainCam;
    SpriteRenderer spriteRend;
    /// <summary>
    /// Handles to the auto-show coroutines, kept so the Closed methods can stop the exact instance
    /// that was started.
    /// </summary>
    IEnumerator autoShowCrushMenuCo, autoShowFermentMenuCo, autoShowPressMenuCo, autoShowAgeMenuCo;

	/// <summary>
	/// Caches the camera, sprite renderer, menu canvas group and harvest bar, then hides the bar
	/// and the icon until a step becomes available.
	/// </summary>
	void Awake () {
        instance = this;
        mainCam = Camera.main.transform;
        spriteRend = GetComponent<SpriteRenderer>();
        menuCanvasGroup = GameObject.Find("MenuSystem").GetComponent<CanvasGroup>();
		harvestUI = RootGO.instance.harvestUI;
        harvestSlider = harvestUI.GetComponentInChildren<Slider>();
        harvestUI.SetActive(false);
        ActivateNotification(false);
    }

    void Start() {
        InitMenus();
    }

    /// <summary>
    /// Changes only the icon's local height and keeps x and z; ChateauTile calls this when the
    /// building is upgraded to a taller model.
    /// </summary>
    public void UpdateNotificationPosition(float newHeight) {
        spriteRend.gameObject.transform.localPosition = 
            new Vector3(spriteRend.gameObject.transform.localPosition.x, newHeight, spriteRend.gameObject.transform.localPosition.z);
    }

    void NotifyUpdatedCanHarvest() {
        if (OnHarvestTime != null)
            OnHarvestTime(canHarvest); 
    }

    /// <summary>
    /// Looks up each step's menu object and slider from RootGO and hides every menu; the
    /// Show...Menu methods and EnableMenus rely on these being set.
    /// </summary>
    public void InitMenus() {
        harvestMenu = RootGO.instance.harvestManager.gameObject;
        harvestMenuSlide = harvestMenu.GetComponent<UpDownSlider>();
        harvestMenu.SetActive(false);
        crushingMenu = RootGO.instance.crushingManager.gameObject;
        crushingMenuSlide = crushingMenu.GetComponent<UpDownSlider>();
        crushingMenu.SetActive(false);
        fermentMenu = RootGO.instance.fermentationManager.gameObject;
        fermentMenuSlide = fermentMenu.GetComponent<UpDownSlider>();
        fermentMenu.SetActive(false);
        pressingMenu = RootGO.instance.pressingManager.gameObject;
        pressingMenuSlide = pressingMenu.GetComponent<UpDownSlider>();
        pressingMenu.SetActive(false);
        ageingMenu = RootGO.instance.ageingManager.gameObject;
        ageingMenuSlide = ageingMenu.GetComponent<UpDownSlider>();
        ageingMenu.SetActive(false);
    }

    /// <summary>
    /// CanHarvest is subscribed only while this object is enabled, so season changes while it is
    /// disabled leave canHarvest as it was.
    /// </summary>
    void OnEnable() {
        TimeController.OnSeasonChanged += CanHarvest;
    }

    void OnDisable() {
        TimeController.OnSeasonChanged -= CanHarvest;
    }

    /// <summary>
    /// Runs a normal (not fast) harvest if canHarvest is set, otherwise opens the menu for the
    /// first set flag; with no flag set the click does nothing.
    /// </summary>
    public void ClickedChateau() {
        if (canHarvest)
            PerformHarvest(false);
        else if (canCrush)
            ShowCrushingMenu();
        else if (canFerment)
            ShowFermentationMenu();
        else if (canPress)
            ShowPressingMenu();
        else if (canAge)
            ShowAgingMenu();
        else
            return;
    }

    /// <summary>
    /// Ends the crush step: hides the icon, clears the flag and stops the pending auto-show.
    /// Clearing the running flag ends StartCrushWaitCountdown on its next frame. The other Closed
    /// methods do the same for their steps.
    /// </summary>
    public void ClosedCrushMenu() {
        ActivateNotification(false);
        canCrush = false;
        StopCoroutine(autoShowCrushMenuCo);
        crushWaitIsRunning = false;
    }

    public void ClosedFermentMenu() {
        ActivateNotification(false);
        canFerment = false;
        StopCoroutine(autoShowFermentMenuCo);
        fermentWaitIsRunning = false;
    }

    public void ClosedPressMenu() {
        ActivateNotification(false);
        canPress = false;
        StopCoroutine(autoShowPressMenuCo);
        pressWaitIsRunning = false;
    }

    public void ClosedAgeMenu() {
        StopCoroutine(autoShowAgeMenuCo);
        ActivateNotification(false);
        canAge = false;
        ageWaitIsRunning = false;
    }

    /// <summary>
    /// Resumes each pending auto-show using the remaining time saved in its wait field, so a wait
    /// that had 7 seconds left resumes with 7. The show coroutine and its countdown are both
    /// started again.
    /// </summary>
    public void RestartAutoShowMenu() {
        if (canCrush) {
            autoShowCrushMenuCo = AutoShowCrushMenu(crushWaitTime);
            StartCoroutine(autoShowCrushMenuCo);
            StartCoroutine(StartCrushWaitCountdown(crushWaitTime));
        }

        if (canFerment) {
            autoShowFermentMenuCo = AutoShowFermentMenu(fermentWaitTime);
            StartCoroutine(autoShowFermentMenuCo);
            StartCoroutine(StartFermentWaitCountdown(fermentWaitTime));
        }

        if (canPress) {
            autoShowPressMenuCo = AutoShowPressMenu(pressWaitTime);
            StartCoroutine(autoShowPressMenuCo);
            StartCoroutine(StartPressWaitCountdown(pressWaitTime));
        }

        if (canAge) {
            autoShowAgeMenuCo = AutoShowAgeMenu(ageWaitTime);
            StartCoroutine(autoShowAgeMenuCo);
            StartCoroutine(StartAgeWaitCountdown(ageWaitTime));
        }
    }

    /// <summary>
    /// The running flag is cleared after the menu is shown, or by the Closed call when the player
    /// got to the step first, which is what ends the matching countdown loop.
    /// </summary>
    IEnumerator AutoShowCrushMenu(float waitTime) {
        // The start time is recorded so the countdown can work out the time left.
        crushWaitIsRunning = true;
        crushWaitStartTime = Time.time;
        yield return new WaitForSeconds(waitTime);
        ShowCrushingMenu();
        crushWaitIsRunning = false;
    }
    IEnumerator AutoShowFermentMenu(float waitTime) {
        fermentWaitIsRunning = true;
        fermentWaitStartTime = Time.time;
        yield return new WaitForSeconds(waitTime);
        ShowFermentationMenu();
        fermentWaitIsRunning = false;
    }
    IEnumerator AutoShowPressMenu(float waitTime) {
        pressWaitIsRunning = true;
        pressWaitStartTime = Time.time;
        yield return new WaitForSeconds(waitTime);
        ShowPressingMenu();
        pressWaitIsRunning = false;
    }
    IEnumerator AutoShowAgeMenu(float waitTime) {
        ageWaitIsRunning = true;
        ageWaitStartTime = Time.time;
        yield return new WaitForSeconds(waitTime);
        ShowAgingMenu();
        ageWaitIsRunning = false;
    }

    /// <summary>
    /// Each frame stores the remaining wait as start - (now - length), which equals length minus
    /// the time elapsed. For example, start 20, length 10 and now 23 give 20 - (23 - 10) = 7. The
    /// loop ends once the matching running flag is cleared.
    /// </summary>
    IEnumerator StartCrushWaitCountdown(float numSeconds) {
        while (crushWaitIsRunning) {
            crushWaitTime = crushWaitStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    IEnumerator StartFermentWaitCountdown(float numSeconds) {
        while (fermentWaitIsRunning) {
            fermentWaitTime = fermentWaitStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    IEnumerator StartPressWaitCountdown(float numSeconds) {
        while (pressWaitIsRunning) {
            pressWaitTime = pressWaitStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    IEnumerator StartAgeWaitCountdown(float numSeconds) {
        while (ageWaitIsRunning) {
            ageWaitTime = ageWaitStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    /// <summary>
    /// Does nothing unless canHarvest is set. The harvest covers every planted tile of every
    /// varietal, and its length and cost grow with the tile count.
    /// </summary>
    public void PerformHarvest(bool isFastHarvest) {
        if (canHarvest) {

            fastHarvest = isFastHarvest;
            SFXManager.instance.PlayHarvest();

            // Turns off fruiting on every tile and shows workers on the rows before the timed part
            // starts.
            List<PlantedVarietal> plantedVarietals = GameManager.instance.plantedVarietals;
            foreach (PlantedVarietal varietal in plantedVarietals) {
                foreach (PlantingTiles planting in varietal.tilesPlanted) {
                    planting.isFruiting = false;
                    planting.ShowRandomRowPeople();
                }
            }

            GameManager.instance.isFruitingTime = false;
            GameManager.instance.NotifyUpdatedFruiting();
            float harvestDuration = GetHarvestDuration(plantedVarietals, isFastHarvest);
            harvestUI.SetActive(true);
            List<Harvest> harvestList = GetHarvestList(plantedVarietals);
            int numHarvest = harvestList.Count;
            // The cost is the tile count times a per-tile price: eight tiles cost 8 * 100 = 800 on
            // a normal harvest, or eight times the office's selected cost on a fast one.
            if (isFastHarvest) {
                Money.instance.PayForWorkersAction(numHarvest * OfficeButtons.instance.GetSelectedCost());
            } else {
                Money.instance.PayForHarvest(numHarvest * HARVEST_COST);
            }
            // Clearing canHarvest at once keeps PerformHarvest from running again this year, and
            // the icon is hidden while the harvest runs.
            yearsHarvested = true;
            canHarvest = false;
            NotifyUpdatedCanHarvest();
            ActivateNotification(false);

            // Vats are filled and the Harvest components are given the duration before the two
            // coroutines start. ShowProgressBar drives the bar and ends the harvest, and
            // StartCountdown tracks the seconds left.
            FillVats(harvestList);
            RemoveGrapes(harvestList, harvestDuration);
            StartCoroutine(ShowProgressBar(harvestDuration, harvestList));
            StartCoroutine(StartCountdown(harvestDuration));
        }
	}

    /// <summary>
    /// Resumes a harvest that was running. It rebuilds the tile list and duration from the current
    /// plantings, puts the bar back to its saved value and restarts the countdown with the seconds
    /// left in harvestEntryTime.
    /// </summary>
    public void RestartHarvest() {
        if (harvestIsRunning) {
            List<PlantedVarietal> plantedVarietals = GameManager.instance.plantedVarietals;
            List<Harvest> harvestList = GetHarvestList(plantedVarietals);
            harvestUI.SetActive(true);
            float duration = GetHarvestDuration(plantedVarietals, fastHarvest);
            foreach (PlantedVarietal varietal in plantedVarietals) {
                foreach (PlantingTiles planting in varietal.tilesPlanted) {
                    planting.ShowRandomRowPeople();
                }
            }

            FillVats(harvestList);
            RemoveGrapes(harvestList, duration);
            harvestSlider.value = harvestProgressBarStartVal;
            print("harvestProgressBarStartVal: " + harvestProgressBarStartVal + ", duration: " + duration);
            StartCoroutine(ShowProgressBar(duration, harvestList));
            StartCoroutine(StartCountdown(harvestEntryTime));
        }
    }

    List<Harvest> GetHarvestList(List<PlantedVarietal> plantedVarietals) {
        List<Harvest> harvestList = new List<Harvest>();
        foreach (PlantedVarietal varietal in plantedVarietals) {
            foreach (PlantingTiles planting in varietal.tilesPlanted) {
                Harvest harvest = planting.GetComponent<Harvest>();
                harvestList.Add(harvest);
            }
        }
        return harvestList;
    }

    float GetHarvestDuration(List<PlantedVarietal> plantedVarietals, bool isFastHarvest) {
        float harvestDuration = 0;

        int totalPlants = 0;
        foreach (PlantedVarietal varietal in plantedVarietals) {
            totalPlants += varietal.GetNumPlantedTiles();
        }

        // Takes one second per planted tile, or 0.3 seconds on a fast harvest: 12 tiles take 12 or
        // 3.6 seconds. With no plantings the duration is zero.
        harvestDuration = isFastHarvest ? 0.3f * totalPlants : 1f * totalPlants;

        return harvestDuration;
    }

    void FillVats(List<Harvest> harvestList) {
        foreach (Harvest harvest in harvestList) {
            harvest.FillVat();
        }
    }

    void RemoveGrapes(List<Harvest> harvestList, float harvestDuration) {
        foreach (Harvest harvest in harvestList) {
            harvest.RemoveGrapes(harvestDuration);
        }
    }

    /// <summary>
    /// Advances the bar by deltaTime / duration each frame, so a bar starting at 0 reaches 1 after
    /// about the full duration. The value is saved each frame for RestartHarvest, and the loop
    /// yields only while the value is below 1.
    /// </summary>
    IEnumerator ShowProgressBar(float harvestDuration, List<Harvest> harvestList) {
        harvestIsRunning = true;
        startTime = Time.time;
        // With a 12-second harvest the step is 1/12 of the bar per second.
        float newInc = 1 / harvestDuration;
        
        for (float t = 0f; t < harvestDuration; t += Time.deltaTime) {
            harvestSlider.value += newInc * Time.deltaTime;
            harvestProgressBarStartVal = harvestSlider.value;
            if (harvestSlider.value < 1) {
                yield return null;
            }
        }

        // After the loop, wines are created, vats are emptied and foliage removed, and the bar is
        // reset and hidden. Then the harvest menu opens, crushing is armed and the workers are
        // hidden.
        GameManager.instance.CreateWines();
        ResetHarvest(harvestList);
        SetEndHarvestStage();

        List<PlantedVarietal> plantedVarietals = GameManager.instance.plantedVarietals;
        foreach (PlantedVarietal varietal in plantedVarietals) {
            foreach (PlantingTiles planting in varietal.tilesPlanted) {
                planting.DisablePeople();
            }
        }
        // Clearing this last ends StartCountdown's loop.
        harvestIsRunning = false;
    }

    /// <summary>
    /// Uses the same arithmetic as the wait countdowns and writes the seconds left into
    /// harvestEntryTime while harvestIsRunning is true; ShowProgressBar sets startTime.
    /// </summary>
    IEnumerator StartCountdown(float numSeconds) {
        while (harvestIsRunning) {
            harvestEntryTime = startTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    /// <summary>
    /// Opens the harvest menu, then sets canCrush, shows the crush icon and starts a 10-second
    /// timer that opens the crush menu unless ClosedCrushMenu stops it.
    /// </summary>
    void SetEndHarvestStage() {
        ShowHarvestMenu();
        canCrush = true;
        ActivateNotification(true);
        spriteRend.sprite = crushIcon;
        float waitTime = 10f;
        autoShowCrushMenuCo = AutoShowCrushMenu(waitTime);
        StartCoroutine(autoShowCrushMenuCo);
        StartCoroutine(StartCrushWaitCountdown(waitTime));
    }

    /// <summary>
    /// Arms fermentation the same way as crushing: it sets the flag and icon and starts a 10-second
    /// auto-show with its countdown. Pressing and ageing below follow the same pattern.
    /// </summary>
    public void SetEndCrushingStage() {
        canFerment = true;
        ActivateNotification(true);
        spriteRend.sprite = fermentIcon;
        float waitTime = 10f;
        autoShowFermentMenuCo = AutoShowFermentMenu(waitTime);
        StartCoroutine(autoShowFermentMenuCo);
        StartCoroutine(StartFermentWaitCountdown(waitTime));
    }
    public void SetEndFermentingStage() {
        canPress = true;
        ActivateNotification(true);
        spriteRend.sprite = pressingIcon;
        float waitTime = 10f;
        autoShowPressMenuCo = AutoShowPressMenu(waitTime);
        StartCoroutine(autoShowPressMenuCo);
        StartCoroutine(StartPressWaitCountdown(waitTime));
    }

    public void SetEndPressingStage() {
        canAge = true;
        ActivateNotification(true);
        spriteRend.sprite = ageingIcon;
        float waitTime = 10f;
        autoShowAgeMenuCo = AutoShowAgeMenu(waitTime);
        StartCoroutine(autoShowAgeMenuCo);
        StartCoroutine(StartAgeWaitCountdown(waitTime));
    }

    /// <summary>
    /// Ageing is the last step; this call only hides the menus and changes no flag or icon.
    /// </summary>
    public void SetEndAgeingStage() {
        EnableMenus(false);
    }

    /// <summary>
    /// Empties the vats, removes foliage, sets the bar back to its minimum and hides it, then
    /// updates the ripeness indicator.
    /// </summary>
    void ResetHarvest(List<Harvest> harvestList) {
        ResetTile(harvestList);
        harvestSlider.value = harvestSlider.minValue;
        harvestUI.SetActive(false);
        NewRipenessIndicator.instance.Harvest();
    }

    void ResetTile(List<Harvest> harvestList) {
        foreach (Harvest harvest in harvestList) {
            harvest.EmptyVat();
            harvest.RemoveFoliage();
        }
    }

    /// <summary>
    /// Handles each season change. Winter clears yearsHarvested, so the next autumn allows a
    /// harvest again. canHarvest is true only in autumn, with at least one planted varietal, and
    /// before this year's harvest.
    /// </summary>
    void CanHarvest(Seasons currentSeason) {
        if (currentSeason == Seasons.Winter) {
            yearsHarvested = false;
        }
        bool isAutumn = (currentSeason == Seasons.Autumn) ? true : false;
        canHarvest = isAutumn && GameManager.instance.plantedVarietals.Count > 0 && !yearsHarvested ? true : false;
        NotifyUpdatedCanHarvest();

        // The harvest icon is shown or hidden only when no later step is pending, so a season
        // change does not replace the icon of an unfinished crush, ferment, press or age step.
        if (!canCrush && !canFerment && !canPress && !canAge) {
            ActivateNotification(canHarvest);
            spriteRend.sprite = harvestIcon;
        }
    }

    void ShowHarvestMenu() {
        OpenMenu();
        harvestMenu.SetActive(true);
        harvestMenuSlide.SlideUp();
        RootGO.instance.harvestManager.isOpen = true;
    }

    /// <summary>
    /// Each Show method opens the menu system, which pauses time, then activates the step's menu,
    /// slides it up and marks its manager open.
    /// </summary>
    void ShowCrushingMenu() {
        OpenMenu();
        crushingMenu.SetActive(true);
        crushingMenuSlide.SlideUp();
        RootGO.instance.crushingManager.isOpen = true;
    }

    void ShowFermentationMenu() {
        OpenMenu();
        fermentMenu.SetActive(true);
        fermentMenuSlide.SlideUp();
        RootGO.instance.fermentationManager.isOpen = true;
    }

    void ShowPressingMenu() {
        OpenMenu();
        pressingMenu.SetActive(true);
        pressingMenuSlide.SlideUp();
        RootGO.instance.pressingManager.isOpen = true;
    }

    void ShowAgingMenu() {
        OpenMenu();
        ageingMenu.SetActive(true);
        ageingMenuSlide.SlideUp();
        RootGO.instance.ageingManager.isOpen = true;
    }

    /// <summary>
    /// Makes the shared menu canvas visible and clickable and pauses game time while a menu is
    /// open.
    /// </summary>
    void OpenMenu() {
        menuCanvasGroup.alpha = 1;
        menuCanvasGroup.interactable = true;
        TimeController.instance.PauseTime(true);
    }
    
    /// <summary>
    /// Shows the icon and picks the sprite for the first set flag; with no flag set, the icon is
    /// shown with its current sprite.
    /// </summary>
    public void ReActivateNotification() {
        ActivateNotification(true);

        if (canHarvest) {
            spriteRend.sprite = harvestIcon;
        } else if (canCrush) {
            spriteRend.sprite = crushIcon;
        } else if (canFerment) {
            spriteRend.sprite = fermentIcon;
        } else if (canPress) {
            spriteRend.sprite = pressingIcon;
        } else if (canAge) {
            spriteRend.sprite = ageingIcon;
        }
    }

    /// <summary>
    /// notificationActive follows the renderer's state, so Update turns the icon toward the camera
    /// only while it is visible.
    /// </summary>
    public void ActivateNotification(bool activate) {
        spriteRend.enabled = activate;
        notificationActive = activate;
    }

    /// <summary>
    /// Aligns the icon with the camera's forward and up axes, so it is seen flat-on from any view
    /// angle.
    /// </summary>
    void NotificationFaceCamera() {
        transform.LookAt(transform.position + mainCam.rotation * Vector3.forward, mainCam.rotation * Vector3.up);
    }

    void Update() {
        if (notificationActive) {
            NotificationFaceCamera();
        }
    }

    /// <summary>
    /// Turns all five step menus on or off together.
    /// </summary>
    public void EnableMenus(bool enable) {
        harvestMenu.SetActive(enable);
        crushingMenu.SetActive(enable);
        fermentMenu.SetActive(enable);
        pressingMenu.SetActive(enable);
        ageingMenu.SetActive(enable);
    }
}
