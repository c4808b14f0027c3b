/*
 * Defines the lake tile: a purchase cost of 10000, no colour changes, no positive pre-plant
 * attributes and a fixed monthly upkeep of 200.
 */
using UnityEngine;
using UnityEngine.UI;

public class LakeTile : Tile {
    private const float LAKE_MAINTENANCE = 200f;

    //----------------------------------------------------------------------

    protected override void Awake() {
        base.Awake();
        // Assigned after base.Awake, so this is the value in place once Awake finishes.
        tileCost = 10000f;
    }

    //----------------------------------------------------------------------
    // PRIVATE METHODS

    protected override void SetColourInfo() { }

    protected override void SetPrePlantAttributes() {
        prePlantInfo.SetPositiveAttributes(0, 0f, 0);
    }

    //----------------------------------------------------------------------

    public override float GetMonthsMaintenanceCost() {
        return LAKE_MAINTENANCE;
    }
}
