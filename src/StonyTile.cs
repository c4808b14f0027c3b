/*
 * Stony tile variant that offers Sauvignon and Syrah, costs 50000 to buy, and prices its vines
 * from Money's per-grape constants.
 */
using UnityEngine;

public class StonyTile : PlantingTiles
{
    protected override void Awake()
    {
        // base.Awake runs first, before these subclass values are set.
        base.Awake();
        availableGrapes[0] = GrapeTypes.Sauvignon;
        availableGrapes[1] = GrapeTypes.Syrah;
        tileCost = 50000f;
    }

    public override float GetMonthsMaintenanceCost()
    {
        float cost = 0f;
        
        // Maintenance is charged only while a vine is both planted and fruiting; any grape other
        // than the two offered here costs 0.
        if (isPlanted && isFruiting)
        {
            if (plantedType == GrapeTypes.Sauvignon)
            {
                cost = Money.SAUVIGNON_MAINTENANCE;
            }
            else if (plantedType == GrapeTypes.Syrah)
            {
                cost = Money.SYRAH_MAINTENANCE;
            }
        }
        
        return cost;
    }

    /// <summary>
    /// Returns 0 for grape types this tile does not offer.
    /// </summary>
    protected override float GetGrapeCost(GrapeTypes plantedType)
    {
        float cost = 0f;
        
        if (plantedType == GrapeTypes.Sauvignon)
        {
            cost = Money.SAUVIGNON_INITIAL;
        }
        else if (plantedType == GrapeTypes.Syrah)
        {
            cost = Money.SYRAH_INITIAL;
        }
        
        return cost;
    }
}
