/*
 * Central manager holding the vineyard's state: planted varietals with their tiles, wines in three
 * lists (being processed, stored, and every wine ever stored), renown, chateau level and the
 * fruiting flag. It reacts to month, year, weather, balance and load-finished events. Each month
 * it updates stored wines, refreshes yields and switches fruiting on in February and off in
 * December. During fruiting, weather changes drive fruit flies, foliage and ripeness. OnSerialise
 * copies this state into the shared save container, and OnDeserialise restores it, then reapplies
 * unlocks, cellar contents and UI. Harvested varietals become wines in processingWines through
 * CreateWines, and StoreWines moves them into the stored lists.
 */
using System.Collections.Generic;
using UnityEngine;
using BrariMex;

public class GameManager : AbstractSerialiser {

    /// <summary>
    /// Assigned in Awake. If several instances wake, the last one to do so is the one other scripts
    /// reach.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// A balance at or below this opens the end-game popup; see CheckForEndGame.
    /// </summary>
    const float BANKRUPT = -10000;

    WeatherMaker weatherMaker;
    [HideInInspector]
    public string vineyardName;

    [HideInInspector]
    public int currentChateauLevel = 1;

    [HideInInspector]
    public List<PlantedVarietal> plantedVarietals = new List<PlantedVarietal>();
    [HideInInspector]
    public List<Wine> wines = new List<Wine>();
    [HideInInspector]
    public List<Wine> processingWines = new List<Wine>();
    [HideInInspector]
    public List<Wine> lifetimeWines = new List<Wine>();

    [HideInInspector]
    public bool isFruitingTime;
    [HideInInspector]
    public int vineyardAge;

    /// <summary>
    /// UpdateRenown keeps this within 0..100.
    /// </summary>
    int chateauRenown;
    SetChateauRenown renownUI;

    /// <summary>
    /// Counts year changes in CheckForScoreLimit; at 100 the scoring end screen opens. It is saved
    /// and restored with the rest of the state.
    /// </summary>
    int yearCount;

    string saveGameName;

    public delegate void FruitingTime(bool isFruiting);
    public static event FruitingTime OnFruitingTime;

    public delegate void YieldUpdated();
    public static event YieldUpdated OnYieldUpdated;

    // - SERIALISATION -
    public override void OnSerialise(ref AllDataContainer allData)
    {
        allData.gameManagerData.chateauRenown = chateauRenown;
        allData.gameManagerData.SetVarietalData(plantedVarietals);
        allData.gameManagerData.wines = wines;
        allData.gameManagerData.processingWines = processingWines;
        allData.gameManagerData.lifetimeWines = lifetimeWines;
        allData.gameManagerData.vineyardName = vineyardName;
        allData.gameManagerData.isFruitingTime = isFruitingTime;
        allData.gameManagerData.currentChateauLevel = currentChateauLevel;

        var crusher = RootGO.instance.crushingManager;
        allData.gameManagerData.traditionalUnlocked = crusher.traditionalUnlocked;
        allData.gameManagerData.motorisedUnlocked = crusher.motorisedUnlocked;

        var ager = RootGO.instance.ageingManager;
        allData.gameManagerData.steelVatUnlocked = ager.steelVatUnlocked;
        allData.gameManagerData.whiteOakUnlocked = ager.whiteOakUnlocked;

        allData.gameManagerData.vineyardAge = vineyardAge;

        allData.gameManagerData.saveGameName = GetSaveName();

        allData.gameManagerData.SetDistributors(WineMarketManager.instance.GetDistributors());

        allData.gameManagerData.SetPreCellarMenuData();

        allData.gameManagerData.yearCount = yearCount;
    }

    public string GetSaveName()
    {
        // The result joins the vineyard name and the current in-game day, month and year, so saves
        // made on different game days get different names.
        var timeCon = TimeController.instance;
        return vineyardName + " - " + timeCon.currentDay + " " + timeCon.currentMonth +" " + timeCon.currentYear;
    }

    public override void OnDeserialise(ref AllDataContainer allData)
    {
        chateauRenown = allData.gameManagerData.chateauRenown;
        // Tiles are matched to these varietals later, in SetPlantedVarietals, once deserialisation
        // reports success.
        plantedVarietals = allData.gameManagerData.GetPlantedVarietals();
        wines = allData.gameManagerData.wines;
        processingWines = allData.gameManagerData.processingWines;
        lifetimeWines = allData.gameManagerData.lifetimeWines;
        vineyardName = allData.gameManagerData.vineyardName;
        isFruitingTime = allData.gameManagerData.isFruitingTime;
        currentChateauLevel = allData.gameManagerData.currentChateauLevel;
        // Applying the level effects right after restoring the level rebuilds the chateau tile and
        // reruns the level two or three unlocks in the crushing and ageing managers.
        SetChateauLevelEffects();
        vineyardAge = allData.gameManagerData.vineyardAge;

        // Adding zero reapplies the 0..100 clamp to the loaded renown and pushes the value to the
        // renown UI.
        UpdateRenown (0);

        InitVineyardName();

        // Listeners get the loaded fruiting state and yield now, without waiting for the next
        // month change.
        NotifyUpdatedFruiting();
        NotifyUpdatedYield();

        allData.gameManagerData.SetChateauNotification();

        allData.gameManagerData.LoadDistributors(WineMarketManager.instance.GetDistributors());

        // Rebuilds the cellar from the wines list assigned above, so this call must come after
        // that assignment.
        AddWinesToCellar();

        yearCount = allData.gameManagerData.yearCount;

        var crusher = RootGO.instance.crushingManager;
        crusher.traditionalUnlocked = allData.gameManagerData.traditionalUnlocked;
        crusher.motorisedUnlocked = allData.gameManagerData.motorisedUnlocked;
        print("crushingManager traditionalUnlocked:  " + crusher.traditionalUnlocked);
        // The flags are copied first and the matching unlock routines run only for true flags. A
        // false flag runs nothing, so nothing is relocked here.
        if (crusher.traditionalUnlocked)
        {
            print("unlocking trad");
            crusher.DoUnlockTrad();
        }
        if (crusher.motorisedUnlocked)
        {
            crusher.DoUnlockMotorised();
        }

        var ager = RootGO.instance.ageingManager;
        ager.steelVatUnlocked = allData.gameManagerData.steelVatUnlocked;
        ager.whiteOakUnlocked = allData.gameManagerData.whiteOakUnlocked;
        if (ager.steelVatUnlocked)
        {
            ager.DoUnlockSteel();
        }
        if (ager.whiteOakUnlocked)
        {
            ager.DoUnlockWhite();
        }
    }

    void AddWinesToCellar ()
    {
        var cellar = RootGO.instance.cellar;
        // Emptying first means a load into a running game does not leave the previous game's rows
        // behind.
        cellar.EmptyCellar();
        foreach (Wine wine in wines)
        {
            // A wine gets at most one row, and barrels take precedence over bottles. A wine with
            // no barrels and no bottles gets no row.
            if (wine.isBarreled && wine.numBarrels > 0)
            {
                cellar.AddBarrel(wine);
            }
            else if (wine.isBottled && wine.numBottles > 0)
            {
                cellar.AddBottle(wine, wine.haveSold);
            }
            // Also for a sold wine whose bottles all went to distributors: it has no row, but
            // their sales still run.
            if (wine.haveSold)
            {
                WineMarketManager.instance.RestartSoldWineCountdown(wine);
            }
        }
    }
    // - END SERIALISATION -

    // - COUNTERS -
    void OnEnable()
    {
        // Each subscription here is removed in OnDisable, so the two lists must stay matched. The
        // three month handlers run in the order they were added.
        WeatherMaker.OnWeatherChanged += UpdatedWeather;
        TimeController.OnMonthChanged += UpdateWines;
        TimeController.OnMonthChanged += UpdateYields;
        TimeController.OnMonthChanged += UpdateFruitingTime;
        Money.OnBalanceChanged += CheckForEndGame;
        TimeController.OnYearChanged += SetVineyardAge;
        TimeController.OnYearChanged += CheckForScoreLimit;
        BinarySaver.OnFinishedDeserialise += SetPlantedVarietals;
    }

    void OnDisable()
    {
        WeatherMaker.OnWeatherChanged -= UpdatedWeather;
        TimeController.OnMonthChanged -= UpdateWines;
        TimeController.OnMonthChanged -= UpdateYields;
        TimeController.OnMonthChanged -= UpdateFruitingTime;
        Money.OnBalanceChanged -= CheckForEndGame;
        TimeController.OnYearChanged -= SetVineyardAge;
        TimeController.OnYearChanged -= CheckForScoreLimit;
        BinarySaver.OnFinishedDeserialise -= SetPlantedVarietals;
    }
    // - END COUNTERS -

    void SetPlantedVarietals(bool success)
    {
        // Only after a successful load, each varietal's tile list is rebuilt from owned planting
        // tiles that are planted with its grape type.
        if (success)
        {
            List<PlantingTiles> ownedPlantingTiles = new List<PlantingTiles>();

            foreach (Tile tile in TileManager.instance.ownedTiles)
            {
                if (tile is PlantingTiles)
                {
                    ownedPlantingTiles.Add((PlantingTiles)tile);
                }
            }

            foreach (PlantedVarietal varietal in plantedVarietals)
            {
                GrapeTypes type = varietal.grapeType;

                List<PlantingTiles> tiles = ownedPlantingTiles.FindAll(x => x.isPlanted && x.plantedType == type);
                if (tiles.Count > 0)
                {
                    varietal.tilesPlanted.AddRange(tiles);
                    // Status flags come from the first matching tile only, and the ripeness
                    // indicator is moved to the loaded ripeness.
                    varietal.isOverexposed = tiles[0].isOverexposed;
                    varietal.hasFungalRot = tiles[0].hasFungalRot;
                    NewRipenessIndicator.instance.MoveIndicator(varietal.grapeType, varietal.ripeness);
                    NewRipenessIndicator.instance.UpdateYieldEffects();
                }

            }
            // Runs once after every varietal has been handled, even if no tiles matched.
            ChateauNotification.instance.RestartHarvest();
        }
    }

    void SetVineyardAge(int year)
    {
        // The year argument is ignored; the age grows by one per year change.
        vineyardAge++;
    }

    public int GetLifetimeFiveStarWines()
    {
        return lifetimeWines.FindAll(x => x.numStars == 5).Count;
    }

    public void UpgradeChateau(int renownCost)
    {
        // The level is raised before effects are applied, so SetChateauLevelEffects sees the new
        // level. Going from 1 to 2 unlocks the level-two crushing and ageing options.
        currentChateauLevel++;
        PayWithRenown(renownCost);
        SetChateauLevelEffects();
    }

    void SetChateauLevelEffects()
    {
        ChateauTile.instance.UpgradeChateau(currentChateauLevel);
        // Only levels 2 and 3 trigger unlocks; any other level just updates the chateau tile.
        if (currentChateauLevel == 2)
        {
            RootGO.instance.crushingManager.UnlockLevelTwo();
            RootGO.instance.ageingManager.UnlockLevelTwo();
        }
        else if (currentChateauLevel == 3)
        {
            RootGO.instance.crushingManager.UnlockLevelThree();
            RootGO.instance.ageingManager.UnlockLevelThree();
        }
    }

    void CheckForEndGame(float balance)
    {
        // The comparison is <=, so a balance of exactly -10000 already ends the game.
        if (balance <= BANKRUPT)
        {
            EndGamePopup.instance.OpenPopup();
        }
    }

    void CheckForScoreLimit(int year)
    {
        yearCount++;
        // The popup opens only when the count equals 100 exactly, so it fires once.
        if (yearCount == 100)
        {
            ScoreEndGame.instance.OpenPopup();
        }
    }

    void Awake()
    {
        instance = this;
        // The renown UI is looked up here, and again on each renown change while it is still
        // missing.
        SetRenownUI();
    }

    void SetRenownUI()
    {
        if (renownUI == null)
        {
            renownUI = FindObjectOfType<SetChateauRenown>();
        }
    }

    private void Start()
    {
        // Labels are left unchanged while the name is null or empty.
        InitVineyardName();
    }

    // - PLANTED VARIETALS -

    public int GetNumPlantedVarietals ()
    {
        return plantedVarietals.Count;
    }

    public void PlantVarietal(GrapeTypes grapeType, PlantingTiles tile)
    {
        // A record and a ripeness indicator are created only for the first tile of a grape type.
        // Later tiles are appended to that record, so the Find below always has a result.
        if (!IsAlreadyPlanted(grapeType))
        {
            PlantedVarietal plantedVarietal = new PlantedVarietal(grapeType);
            plantedVarietals.Add(plantedVarietal);
            NewRipenessIndicator.instance.AddIndicatorAndUpdate(grapeType);
        }

        PlantedVarietal thisVarietal = plantedVarietals.Find(x => x.grapeType == grapeType);
        thisVarietal.tilesPlanted.Add(tile);
    }

    public void KillVarietalOnTile(GrapeTypes grapeType, PlantingTiles tile)
    {
        PlantedVarietal thisVarietal = plantedVarietals.Find(x => x.grapeType == grapeType);
        thisVarietal.tilesPlanted.Remove(tile);

        // Removing the last tile of a type also removes its record and indicator, the reverse of
        // PlantVarietal.
        if (thisVarietal.tilesPlanted.Count == 0)
        {
            NewRipenessIndicator.instance.RemoveVarietalIndicator(grapeType);
            plantedVarietals.Remove(thisVarietal);
        }
    }

    bool IsAlreadyPlanted(GrapeTypes grapeType)
    {
        bool isPlanted = false;

        if (plantedVarietals.Find(x => x.grapeType == grapeType) != null)
        {
            isPlanted = true;
        }

        return isPlanted;
    }
    // - END PLANTED VARIETALS -

    void InitVineyardName()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so hidden name labels are updated
        // too.
        SetVineyardName[] ui = Resources.FindObjectsOfTypeAll<SetVineyardName>();
        foreach (SetVineyardName vName in ui)
        {
            if (!string.IsNullOrEmpty(vineyardName))
            {
                vName.SetText(vineyardName);
            }
        }
    }

    // - GROWING -
    void UpdatedWeather(WeatherTypes previousWeather, WeatherTypes weatherType, int clearCount, int rainCounter)
    {
        // From December until the next February the flag is false, and weather changes do nothing
        // here.
        if (isFruitingTime)
        {
            CheckFruitFlyInfestation(clearCount);
            UpdateFoliage(weatherType);
            UpdateRipenessIndicators(previousWeather);
        }
    }

    void CheckFruitFlyInfestation(int clearCounter)
    {
        // A tile is infested only when clearCounter is at least 2 and there are more than two
        // uninfested planted tiles. One of those tiles is then chosen uniformly; with 5 tiles,
        // Random.Range(0, 5) gives an index from 0 to 4.
        if (GetNumPlantedVarietals() > 0 && clearCounter >= 2)
        {
            List<PlantingTiles> allTiles = GetAllUninfestedPlantedTiles();
            int num = allTiles.Count;

            if(num > 2)
            { 
               int randInt = Random.Range(0, num);
                PlantingTiles chosenTile = allTiles[randInt];
                chosenTile.InitFruitFlies();
            }
        }
    }

    List<PlantingTiles> GetAllUninfestedPlantedTiles ()
    {
        List<PlantingTiles> allTiles = new List<PlantingTiles>();
        foreach (PlantedVarietal varietal in plantedVarietals)
        {
            foreach (PlantingTiles tiles in varietal.tilesPlanted)
            {
                if (tiles.isPlanted && !tiles.isFruitFlyInfested)
                {
                    allTiles.Add(tiles);
                }
            }
        }

        return allTiles;
    }

    void UpdateFoliage(WeatherTypes currentWeather)
    {
        foreach (PlantedVarietal varietal in plantedVarietals)
        {
            foreach (PlantingTiles tiles in varietal.tilesPlanted)
            {
                // Only rain grows foliage, with one increase for every tile of every varietal per
                // weather change.
                if (currentWeather == WeatherTypes.Rain) 
                {
                    tiles.IncreaseFoliage(); 
                }
            }
        }
    }

    void UpdateRipenessIndicators (WeatherTypes previousWeather)
    {
        foreach (PlantedVarietal varietal in plantedVarietals)
        {
            // Ripeness advances from the weather that just ended, not the new one, and status
            // effects are checked after that.
            varietal.UpdateVarietalRipeness(previousWeather);
            varietal.CheckForNegativeStatusEffects();
        }
    }
    // - END GROWING -

    // - WINEMAKING -

    public void CreateWines()
    {
        // Creates one wine per planted varietal. These wines reach the wines and lifetimeWines
        // lists only when StoreWines is called.
        foreach (PlantedVarietal varietal in plantedVarietals)
        {
            Wine wineToSave = varietal.CreateWine();
            processingWines.Add(wineToSave);
        }
        NotifyUpdatedYield();
    }

    public int GetTotalBarrels()
    {
        int count = 0;
        foreach (Wine wine in wines)
        {
            // A wine's barrels count only while isBarreled is set; GetTotalBottles applies the
            // same rule to bottles.
            if (wine.isBarreled)
            {
                count += wine.numBarrels;
            }
        }

        return count;
    }

    public int GetTotalBottles()
    {
        int count = 0;
        foreach (Wine wine in wines)
        {
            if (wine.isBottled)
            {
                count += wine.numBottles;
            }
        }

        return count;
    }

    public void StoreWines()
    {
        // lifetimeWines gets the same wines and feeds counts such as GetLifetimeFiveStarWines.
        // Clearing processingWines afterwards stops a second call from storing the same wines
        // again.
        wines.AddRange(processingWines);
        lifetimeWines.AddRange(processingWines);
        processingWines.Clear();
    }
    // - END WINEMAKING -

    // - CALENDAR -
    void UpdateYields(Months month)
    {
        foreach (PlantedVarietal varietal in plantedVarietals)
        {
            // Yields are recalculated only during fruiting, but listeners are notified every
            // month.
            if (isFruitingTime) { varietal.SetVarietalYield(); }
        }

        NotifyUpdatedYield();
    }

    public void NotifyUpdatedYield()
    {
        if (OnYieldUpdated != null)
        {
            OnYieldUpdated();
        }
    }

    public void NotifyUpdatedFruiting()
    {
        if (OnFruitingTime != null)
        {
            OnFruitingTime(isFruitingTime);
        }
    }

    public string GetTotalYield()
    {
        float totalYield = 0;
        foreach (PlantedVarietal varietal in plantedVarietals) { totalYield += varietal.varietalYield; }

        // The sum is formatted with two decimals. Yields of 1.5 and 2.25 give "3.75", and with no
        // varietals the result is "0.00".
        return totalYield.ToString("F2");
    }

    public float GetFruitflyYieldAmount(GrapeTypes grapeType)
    {
        PlantedVarietal thisVarietal = plantedVarietals.Find(x => x.grapeType == grapeType);

        // Returns the share of yield kept: an effect of 0.2 gives 0.8.
        return (1 - thisVarietal.GetFruitFlyYieldEffect());
    }

    void UpdateWines (Months month)
    {
        foreach (Wine wine in wines)
        {
            // Each stored wine goes through storage time, ageing, flavour and bottled changes,
            // with the price updated last.
            wine.UpdateMonthsSinceStorage();
            wine.UpdateAgingCharacteristics();
            wine.DevelopFlavours();
            wine.UpdateBottledCharacteristics();
            wine.UpdatePrice();
        }
    }

    void UpdateFruitingTime (Months month)
    {
        // Fruiting starts in February and ends in December. Other months leave the flag and its
        // listeners unchanged.
        if (month == Months.FEB) {
            isFruitingTime = true;
            NotifyUpdatedFruiting();
        }
        else if (month == Months.DEC) {
            isFruitingTime = false;
            NotifyUpdatedFruiting();
        }
    }
    // - END CALENDAR -

    // - RENOWN -
    public void UpdateRenown(int addToRenown)
    {
        chateauRenown += addToRenown;
        // At 95, adding 10 gives 100; at 3, adding -5 gives 0.
        chateauRenown = Mathf.Clamp(chateauRenown, 0, 100);

        SetRenownUI();

        if (renownUI != null)
        {
            renownUI.UpdateRenown(chateauRenown);
        }
    }

    public void PayWithRenown(int renownCost)
    {
        chateauRenown -= renownCost;
        SetRenownUI();

        renownUI.UpdateRenown(chateauRenown);
    }

    public int GetChateauRenown()
    {
        return chateauRenown;
    }
    // - END RENOWN -

    // - FRUITFLIES -
    public void TrimFoliage(GrapeTypes plantedType, float actionDuration, float cost)
    {
        List<PlantingTiles> plantedTiles = plantedVarietals.Find(x => x.grapeType == plantedType).tilesPlanted;
        // Every tile gets the same total duration, tile count times actionDuration: 4 tiles at 2
        // give 8 each. The cost is paid once per tile.
        float dur = plantedTiles.Count * actionDuration;

        foreach (PlantingTiles tiles in plantedTiles) {
            tiles.TrimFoliage(dur);
            Money.instance.PayForWorkersAction(cost);
        }

    }

    public void OptimiseFoliage (GrapeTypes plantedType, float actionDuration, float cost)
    {
        List<PlantingTiles> plantedTiles = plantedVarietals.Find(x => x.grapeType == plantedType).tilesPlanted;

        float dur = plantedTiles.Count * actionDuration;
        foreach (PlantingTiles tiles in plantedTiles) {
            tiles.ActionOptimiseFoliage(dur);
            Money.instance.PayForWorkersAction(cost);
        }
    }

    public void PrepareForNextGrowth (float actionDuration)
    {
        // group actions preformed for each tile
        // only preform 1 plantingTiles at a time. Quite large action
        if(!IsPlantingTileActionInProgress())
        {
            // The cost comes from the currently selected office option and is paid once per tile
            // worked. Unplanted or fruiting tiles are skipped, but the duration uses
            // GetNumPlantedTiles across all varietals.
            float cost = OfficeButtons.instance.GetSelectedCost();
            float dur = GetNumPlantedTiles() * actionDuration;

            foreach (PlantedVarietal varietals in plantedVarietals)
            {
                foreach (PlantingTiles tiles in varietals.tilesPlanted)
                {
                    if (tiles.isPlanted && !tiles.isFruiting) {
                        tiles.PrepareForNextGrowth (dur);
                        Money.instance.PayForWorkersAction (cost);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports whether any tile of any varietal has an action running.
    /// </summary>
    bool IsPlantingTileActionInProgress ()
    {
        var inProgress = false;

        foreach (PlantedVarietal varietals in plantedVarietals)
        {
            foreach (PlantingTiles tiles in varietals.tilesPlanted)
            {
                if (tiles.IsTileActionRunning ())
                {
                    inProgress = true;
                    break;
                }
            }
        }

        return inProgress;
    }

    int GetNumPlantedTiles ()
    {
        int i = 0;
        foreach (PlantedVarietal varietals in plantedVarietals)
        {
            i += varietals.GetNumPlantedTiles();
        }

        return i;
    }
    // - END FRUITFLIES -
}
