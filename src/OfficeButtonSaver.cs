/*
 * Saves and restores the workers-office upgrade list, the state of the ten office action managers
 * on OfficeButtons, and the two "ask again" flags. On load, the upgrade list is applied first and
 * then each manager receives its saved data. Only after every SetManager call does each manager
 * restart its cooldown and then its research. A new manager must be added to all four lists.
 */
using UnityEngine;
using BrariMex;

public class OfficeButtonSaver : AbstractSerialiser 
{
    public override void OnSerialise(ref AllDataContainer allData)
    {
        WorkersOfficeButton workersOffice = WorkersOfficeButton.instance;
        OfficeButtons officeButtons = OfficeButtons.instance;

        // activated upgrades
        allData.officeData.activatedTypes = workersOffice.activatedTypes;

        //activated buttons
        //shearing
        var shears = officeButtons.shearsManager;
        // Each manager's state goes into its own field of officeData through SetOfficeData.
        allData.officeData.shearsData.SetOfficeData(shears);

        //fruit Flies
        var fruitFlies = officeButtons.fruitFlyTreatmentManager;
        allData.officeData.fruitflyData.SetOfficeData(fruitFlies);
        //Phylloxera
        var phylloxera = officeButtons.phylloxeraTreatmentManager;
        allData.officeData.phylloxeraData.SetOfficeData(phylloxera);
        //Harvesting
        var harvest = officeButtons.fastHarvestManager;
        allData.officeData.fastHarvestData.SetOfficeData(harvest);
        //Prepare Planting
        var prepPlanting = officeButtons.preparePlantingManager;
        allData.officeData.preparePlantingData.SetOfficeData(prepPlanting);
        //Trim foliage
        var trimFoliage = officeButtons.trimFoliageManager;
        allData.officeData.trimFoliageData.SetOfficeData(trimFoliage);
        //Optimise
        var optimise = officeButtons.optimiseFoliageManager;
        allData.officeData.optimiseFoliageData.SetOfficeData(optimise);
        //Clear Forest
        var clearForest = officeButtons.clearForestManager;
        allData.officeData.clearForestData.SetOfficeData(clearForest);
        //Plant Forest
        var plantForest = officeButtons.plantForestManager;
        allData.officeData.plantForestData.SetOfficeData(plantForest);
        //Fertilise
        var fertilise = officeButtons.fertilseVinesManager;
        allData.officeData.fertiliseData.SetOfficeData(fertilise);

        // save player confirmed variables
        allData.officeData.askAgainFastHarvest = OfficeButtons.instance.askAgainFastHarvest;
        allData.officeData.askAgainPrepareField = OfficeButtons.instance.askAgainPrepareField;
    }

    public override void OnDeserialise(ref AllDataContainer allData)
    {
        WorkersOfficeButton.instance.activatedTypes = allData.officeData.activatedTypes;
        // ActivatedTypes is called right after the list is assigned, so the restored upgrades take
        // effect before the managers are set up.
        WorkersOfficeButton.instance.ActivatedTypes();

        OfficeButtons officeButtons = OfficeButtons.instance;

        allData.officeData.shearsData.SetManager(officeButtons.shearsManager);
        allData.officeData.fruitflyData.SetManager(officeButtons.fruitFlyTreatmentManager);
        allData.officeData.phylloxeraData.SetManager(officeButtons.phylloxeraTreatmentManager);
        allData.officeData.fastHarvestData.SetManager(officeButtons.fastHarvestManager);
        allData.officeData.preparePlantingData.SetManager(officeButtons.preparePlantingManager);
        allData.officeData.trimFoliageData.SetManager(officeButtons.trimFoliageManager);
        allData.officeData.optimiseFoliageData.SetManager(officeButtons.optimiseFoliageManager);
        allData.officeData.clearForestData.SetManager(officeButtons.clearForestManager);
        allData.officeData.plantForestData.SetManager(officeButtons.plantForestManager);
        allData.officeData.fertiliseData.SetManager(officeButtons.fertilseVinesManager);

        // Cooldowns restart only after every SetManager call, so each manager resumes from its
        // restored entryTime.
        officeButtons.shearsManager.RestartCooldown();
        officeButtons.clearForestManager.RestartCooldown();
        officeButtons.plantForestManager.RestartCooldown();
        officeButtons.fruitFlyTreatmentManager.RestartCooldown();
        officeButtons.phylloxeraTreatmentManager.RestartCooldown();
        officeButtons.fastHarvestManager.RestartCooldown();
        officeButtons.preparePlantingManager.RestartCooldown();
        officeButtons.trimFoliageManager.RestartCooldown();
        officeButtons.optimiseFoliageManager.RestartCooldown();
        officeButtons.fertilseVinesManager.RestartCooldown();

        // RestartResearch acts on beingResearched, finishedResearch and researchEntryTime, so it
        // follows the restore and restarts only the research that was running.
        officeButtons.shearsManager.RestartResearch();
        officeButtons.clearForestManager.RestartResearch();
        officeButtons.plantForestManager.RestartResearch();
        officeButtons.fruitFlyTreatmentManager.RestartResearch();
        officeButtons.phylloxeraTreatmentManager.RestartResearch();
        officeButtons.fastHarvestManager.RestartResearch();
        officeButtons.preparePlantingManager.RestartResearch();
        officeButtons.trimFoliageManager.RestartResearch();
        officeButtons.optimiseFoliageManager.RestartResearch();
        officeButtons.fertilseVinesManager.RestartResearch();

        OfficeButtons.instance.askAgainFastHarvest = allData.officeData.askAgainFastHarvest;
        OfficeButtons.instance.askAgainPrepareField = allData.officeData.askAgainPrepareField;
    }
}
