/*
 * Loam planting tile that offers Cabernet and Chardonnay at a tile cost of 20000, taking per-grape
 * planting prices and monthly upkeep from Money constants.
 */
using UnityEngine;

public class LoamTile : PlantingTiles {

    //----------------------------------------------------------------------

    // UNITY CALLBACKS

    protected override void Awake() {
        base.Awake();

        // Fills slots 0 and 1 after base.Awake, so availableGrapes must already hold at least two
        // entries here.
        availableGrapes[0] = GrapeTypes.Cabernet;
        availableGrapes[1] = GrapeTypes.Chardonnay;

        tileCost = 20000f;
    }

    //----------------------------------------------------------------------

    public override float GetMonthsMaintenanceCost() {
        float maintenance = 0f;

        // Upkeep is charged only while vines are planted and fruiting, and any other grape type
        // yields 0.
        if (isPlanted && isFruiting) {
            if (plantedType == GrapeTypes.Cabernet) {
                maintenance = Money.CABERNET_MAINTENANCE;
            }
            else if (plantedType == GrapeTypes.Chardonnay) {
                maintenance = Money.CHARDONNAY_MAINTENANCE;
            }
        }

        return maintenance;
    }

    //----------------------------------------------------------------------

    protected override float GetGrapeCost(GrapeTypes plantedType) {
        float grapeCost = 0f;

        // Grape types other than these two cost nothing here.
        if (plantedType == GrapeTypes.Cabernet) {
            grapeCost = Money.CABERNET_INITIAL;
        }
        else if (plantedType == GrapeTypes.Chardonnay) {
            grapeCost = Money.CHARDONNAY_INITIAL;
        }

        return grapeCost;
    }
}
