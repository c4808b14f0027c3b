/*
 * Save record for a plains tile, adding the workers-office and planting flags and the plant-forest
 * timer state to the fields TileData captures.
 */
using System;

[Serializable]
public class PlainsData : TileData {

    public bool builtWorkersOffice;
    public bool planting;

    //plant forest variables
    public bool plantForestIsRunning;
    public float entryTime;
    public float actionDuration;
    public float progressBarStartVal;

    public PlainsData(PlainsTile tile) : base(tile)
    {
        builtWorkersOffice = tile.builtWorkersOffice;
        planting = tile.planting;

        plantForestIsRunning = tile.plantForestIsRunning;
        entryTime = tile.entryTime;
        actionDuration = tile.actionDuration;
        // Taken through a method rather than a field.
        progressBarStartVal = tile.GetProgressBarStartVal();
    }
}
