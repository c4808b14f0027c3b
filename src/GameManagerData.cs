/*
 * Holds the game manager's saved state and converts it to and from live objects.
 * SetPreCellarMenuData snapshots harvest and cellar-stage state from ChateauNotification and the
 * four stage managers under RootGO, and SetChateauNotification pushes it back, then restarts
 * progress and menus. Varietals and distributors are kept as separate save records built from the
 * live lists and rebuilt or matched on load. Both directions need ChateauNotification.instance and
 * RootGO.instance to exist, and varietal loading also needs NewRipenessIndicator.instance.
 */
using System.Collections.Generic;
using System;

//in this file Stores wine listsm chateau renown and varietals (contains the planted varietals)
//called at the very beginning as the chateau is a first child below Gameobject active.
[Serializable]
public class GameManagerData {

    public int chateauRenown;
    public string vineyardName;
    public bool isFruitingTime;
    public int currentChateauLevel;
    public int vineyardAge;
    public bool traditionalUnlocked;
    public bool motorisedUnlocked;
    public bool steelVatUnlocked;
    public bool whiteOakUnlocked;

    public int yearCount; //count what year saved in - used to update harvest button on load

    /// <summary>
    /// BinarySaver uses this as the file name when a save is started without one.
    /// </summary>
    public string saveGameName;

    //lists need initialising so that each instance of them, individually, do not point to the same location
    public List<VarietalData> varietalData = new List<VarietalData>();
    public List<Wine> wines = new List<Wine>();
    public List<Wine> processingWines = new List<Wine>();
    public List<Wine> lifetimeWines = new List<Wine>();

    /// <summary>
    /// Harvest and crush, ferment, press and age stage state, written by SetPreCellarMenuData and
    /// read back by SetChateauNotification.
    /// </summary>
    public PreCellarMenuData preCellarMenuData = new PreCellarMenuData();
    /// <summary>
    /// Filled by SetDistributors and matched back to live entries by distributor value in
    /// LoadDistributors.
    /// </summary>
    public List<DistributorSaveData> distributors = new List<DistributorSaveData>();

    public void SetPreCellarMenuData()
    {
        ChateauNotification cn = ChateauNotification.instance;
        preCellarMenuData.yearsHarvested = cn.yearsHarvested;

        RootGO root = RootGO.instance;
        preCellarMenuData.canHarvest = cn.canHarvest;
        preCellarMenuData.harvestIsRunning = cn.harvestIsRunning;
        preCellarMenuData.harvestEntryTime = cn.harvestEntryTime;
        preCellarMenuData.harvestProgressBarStartVal = cn.harvestProgressBarStartVal;
        preCellarMenuData.fastHarvest = cn.fastHarvest;

        preCellarMenuData.crushWaitIsRunning = cn.crushWaitIsRunning;
        preCellarMenuData.crushWaitTime = cn.crushWaitTime;
        preCellarMenuData.fermentWaitIsRunning = cn.fermentWaitIsRunning;
        preCellarMenuData.fermentWaitTime = cn.fermentWaitTime;
        preCellarMenuData.pressWaitIsRunning = cn.pressWaitIsRunning;
        preCellarMenuData.pressWaitTime = cn.pressWaitTime;
        preCellarMenuData.ageWaitIsRunning = cn.ageWaitIsRunning;
        preCellarMenuData.ageWaitTime = cn.ageWaitTime;

        // Each stage record stores its availability flag together with state taken from that
        // stage's manager.
        preCellarMenuData.crushData.SetData(cn.canCrush, root.crushingManager);
        preCellarMenuData.fermentData.SetData(cn.canFerment, root.fermentationManager);
        preCellarMenuData.pressData.SetData(cn.canPress, root.pressingManager);
        preCellarMenuData.ageData.SetData(cn.canAge, root.ageingManager);
    }

    public void SetChateauNotification()
    {
        // Menus are initialised before the flags are restored, and RestartAutoShowMenu runs only
        // after all flags are set.
        ChateauNotification.instance.InitMenus();
        ChateauNotification.instance.yearsHarvested = preCellarMenuData.yearsHarvested;
        ChateauNotification.instance.harvestIsRunning = preCellarMenuData.harvestIsRunning;
        ChateauNotification.instance.harvestEntryTime = preCellarMenuData.harvestEntryTime;
        ChateauNotification.instance.harvestProgressBarStartVal = preCellarMenuData.harvestProgressBarStartVal;
        ChateauNotification.instance.fastHarvest = preCellarMenuData.fastHarvest;
        ChateauNotification.instance.canHarvest = preCellarMenuData.canHarvest;

        ChateauNotification.instance.canCrush = preCellarMenuData.crushData.canDo;
        ChateauNotification.instance.canFerment = preCellarMenuData.fermentData.canDo;
        ChateauNotification.instance.canPress = preCellarMenuData.pressData.canDo;
        ChateauNotification.instance.canAge = preCellarMenuData.ageData.canDo;

        ChateauNotification.instance.crushWaitIsRunning = preCellarMenuData.crushWaitIsRunning;
        ChateauNotification.instance.crushWaitTime = preCellarMenuData.crushWaitTime;
        ChateauNotification.instance.fermentWaitIsRunning = preCellarMenuData.fermentWaitIsRunning;
        ChateauNotification.instance.fermentWaitTime = preCellarMenuData.fermentWaitTime;
        ChateauNotification.instance.pressWaitIsRunning = preCellarMenuData.pressWaitIsRunning;
        ChateauNotification.instance.pressWaitTime = preCellarMenuData.pressWaitTime;
        ChateauNotification.instance.ageWaitIsRunning = preCellarMenuData.ageWaitIsRunning;
        ChateauNotification.instance.ageWaitTime = preCellarMenuData.ageWaitTime;

        ChateauNotification.instance.RestartAutoShowMenu();

        // Managers get their saved state before RestartProgress, so progress restarts from the
        // loaded values.
        preCellarMenuData.crushData.SetManager(RootGO.instance.crushingManager);
        preCellarMenuData.fermentData.SetManager(RootGO.instance.fermentationManager);
        preCellarMenuData.pressData.SetManager(RootGO.instance.pressingManager);
        preCellarMenuData.ageData.SetManager(RootGO.instance.ageingManager);

        RootGO.instance.crushingManager.RestartProgress();
        RootGO.instance.fermentationManager.RestartProgress();
        RootGO.instance.pressingManager.RestartProgress();
        RootGO.instance.ageingManager.RestartProgress();

        // Re-shows the notification when any stage is available but idle; for example canPress
        // true with pressingManager not running is enough, even if every other stage is busy.
        if ((ChateauNotification.instance.canCrush && !RootGO.instance.crushingManager.isRunning) ||
            (ChateauNotification.instance.canFerment && !RootGO.instance.fermentationManager.isRunning) ||
            (ChateauNotification.instance.canPress && !RootGO.instance.pressingManager.isRunning) ||
            (ChateauNotification.instance.canAge && !RootGO.instance.ageingManager.isRunning) ||
            (ChateauNotification.instance.canHarvest && !ChateauNotification.instance.harvestIsRunning))
        {
            ChateauNotification.instance.ReActivateNotification();
        }
    }

    /// <summary>
    /// Appends one record per planted varietal without clearing the list first, so a second call on
    /// the same instance stores each varietal twice.
    /// </summary>
    public void SetVarietalData(List<PlantedVarietal> plantedVarietals)
    {
        for(int i=0; i<plantedVarietals.Count; i++)
        {
            PlantedVarietal pv = plantedVarietals[i];
            VarietalData vd = new VarietalData();

            vd.grapeType = pv.grapeType;
            vd.ripeness = pv.ripeness;
            vd.varietalYield = pv.varietalYield;

            varietalData.Add(vd);
        }
    }

    public List<PlantedVarietal> GetPlantedVarietals()
    {
        // The indicator is cleared first so the loop below rebuilds the indicators from the saved
        // varietals alone.
        NewRipenessIndicator.instance.Reset();

        List<PlantedVarietal> plantedVarietals = new List<PlantedVarietal>();

        for (int i = 0; i < varietalData.Count; i++)
        {
            VarietalData vd = varietalData[i];
            // The constructor gets only the grape type; ripeness and yield are then overwritten
            // with the saved values.
            PlantedVarietal pv = new PlantedVarietal(vd.grapeType);
            pv.ripeness = vd.ripeness;
            pv.varietalYield = vd.varietalYield;
            NewRipenessIndicator.instance.AddIndicatorAndUpdate(vd.grapeType);

            plantedVarietals.Add(pv);
        }

        return plantedVarietals;
    }

    /// <summary>
    /// Appends one save record per entry, copying the distributor key and relationship rating with
    /// the selling state.
    /// </summary>
    public void SetDistributors(DistributorEntry[] distEntries)
    {
        foreach (var entry in distEntries)
        {
            DistributorSaveData dsd = new DistributorSaveData(entry);
            distributors.Add(dsd);
        }
    }

    public void LoadDistributors(DistributorEntry[] distEntries)
    {
        foreach(var entry in distEntries)
        {
            //find dsd 
            DistributorSaveData dsd = distributors.Find(x => x.distributor == entry.distributorData.distributor);
            dsd.LoadDistributor(entry);
        }
    }
}
