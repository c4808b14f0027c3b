using UnityEngine;

public class StonyTile : PlantingTiles
{
    protected override void Awake()
    {
        base.Awake();
        // Awake in PlantingTiles is assumed to have created availableGrapes with at least two
        // slots.
        availableGrapes[0] = GrapeTypes.Sauvignon;
        availableGrapes[1] = GrapeTypes.Syrah;
        tileCost = 50000f;
    }

    public override float GetMonthsMaintenanceCost()
    {
        float cost = 0f;
        
        // Maintenance is charged only while the vine is both planted and fruiting; any other grape
        // costs nothing.
        if (isPlanted && isFruiting)
        {
            if (plantedType == GrapeTypes.Sauvignon)
            {
                cost = 400f;
            }
            else if (plantedType == GrapeTypes.Syrah)
            {
                cost = 500f;
            }
        }
        
        return cost;
    }

    protected override float GetGrapeCost(GrapeTypes plantedType)
    {
        float cost = 0f;
        
        if (plantedType == GrapeTypes.Sauvignon)
        {
            cost = 15000f;
        }
        else if (plantedType == GrapeTypes.Syrah)
        {
            cost = 25000f;
        }
        
        return cost;
    }
}
