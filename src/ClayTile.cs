/*
 * Clay plot that allows Merlot and Pinot, costs 75000 to buy, and prices planting and monthly
 * upkeep by the planted grape.
 */
using UnityEngine;

public class ClayTile : PlantingTiles {

    protected override void Awake() {
        base.Awake();
        availableGrapes[0] = GrapeTypes.Merlot;
        availableGrapes[1] = GrapeTypes.Pinot;
        tileCost = 75000;
    }

    public override float GetMonthsMaintenanceCost() {
        float cost = 0;

        // Upkeep is charged only while the tile is planted and fruiting; any other grape type on
        // this tile costs nothing.
        if (isPlanted && isFruiting) {
            if (plantedType == GrapeTypes.Merlot)
                cost = Money.MERLOT_MAINTENANCE;
            else if (plantedType == GrapeTypes.Pinot)
                cost = Money.PINOT_MAINTENANCE;
        }
        return cost;
    }

    protected override float GetGrapeCost(GrapeTypes plantedType) {
        float cost = 0;

        if (plantedType == GrapeTypes.Merlot)
            cost = Money.MERLOT_INITIAL;
        else if (plantedType == GrapeTypes.Pinot)
            cost = Money.PINOT_INITIAL;

        return cost;
    }
}
