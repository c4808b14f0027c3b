/*
 * Saved office state: which action types are activated, one OfficeData record per office action,
 * and two ask-again prompt flags.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class OfficeButtonData {

    public List<ActionTypes> activatedTypes = new List<ActionTypes>();
    public OfficeData shearsData = new OfficeData();
    public OfficeData fruitflyData = new OfficeData();
    public OfficeData phylloxeraData = new OfficeData();
    public OfficeData fastHarvestData = new OfficeData();
    public OfficeData preparePlantingData = new OfficeData();
    public OfficeData trimFoliageData = new OfficeData();
    public OfficeData optimiseFoliageData = new OfficeData();
    public OfficeData clearForestData = new OfficeData();
    public OfficeData plantForestData = new OfficeData();
    public OfficeData fertiliseData = new OfficeData();
    /// <summary>
    /// Both prompt flags start true in a new instance.
    /// </summary>
    public bool askAgainFastHarvest = true;
    public bool askAgainPrepareField = true;
}
