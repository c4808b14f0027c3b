/*
 * Save record for a forest tile, adding the clearing flag, forest index and clear-forest timer
 * state to the fields TileData captures.
 */
using System;

[Serializable]
public class ForestData : TileData {

    public bool clearing;
    public int forestIndex;

    //clear forest variables
    public bool clearForestIsRunning;
    public float entryTime;
    public float actionDuration;
    public float progressBarStartVal;

    public ForestData(ForestTile tile) : base(tile)
    {
        clearing = tile.clearing;
        forestIndex = tile.forestIndex;

        clearForestIsRunning = tile.clearForestIsRunning;
        entryTime = tile.entryTime;
        actionDuration = tile.actionDuration;
        // Taken through a method rather than a field on the tile.
        progressBarStartVal = tile.GetProgressBarStartVal();
    }
}
