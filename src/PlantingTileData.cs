using System;

/// <summary>
/// The saved form of a clay, loam or stony tile: what is planted, the vine's state and health, and
/// the worker actions still running (each with the seconds it had left).
/// </summary>
[Serializable]
public class PlantingTileData : TileData
{
    public bool isPlanted;
    public bool isFruiting;
    public GrapeTypes plantedType;
    public FoliageStages foliageStage;
    public float foliageTime;
    public float grapeTime;
    public int vineAge;

    public bool isFruitFlyInfested;
    public bool isTreatedForPhylloxera;
    public PhylloxeraEffects phyllEffects;
    public bool isOverexposed;
    public bool hasFungalRot;
    public bool enableReplanting;
    public bool isPurple;
    public bool isPreparedForNextGrowth;

    public bool fruitFliesPlaying;
    public float treatedFruitFlyTime;
    public int treatedPhylloxeraTime;
    public bool haveTreatedForFruitFlies;
    public bool haveTreatedForPhylloxera;

    public bool plantingNotificationActive;

    public bool fruitflyIsRunning;
    public float fruitflyEntryTime;
    public float fruitflyCloudEntryTime;

    public bool phyllIsRunning;
    public float phyllEntryTime;
    public float phyllCloudEntryTime;

    public bool trimIsRunning;
    public float trimEntryTime;

    public bool optimiseIsRunning;
    public float optimiseEntryTime;

    public bool fertiliseIsRunning;
    public float fertiliseEntryTime;

    public bool prepareIsRunning;
    public float prepareEntryTime;

    public PlantingTileData(PlantingTiles tile) : base(tile)
    {
        isPlanted = tile.isPlanted;
        isFruiting = tile.isFruiting;
        plantedType = tile.plantedType;
        foliageStage = tile.foliageStage;

        // Foliage and grape timers only matter while the vines carry leaves and grapes, so they
        // are kept only for fruiting tiles, as TileManager restores them.
        if (isFruiting)
        {
            foliageTime = tile.GetFoliageTime();
            grapeTime = tile.GetGrapeTime();
        }

        vineAge = tile.vineAge;

        isFruitFlyInfested = tile.isFruitFlyInfested;
        isTreatedForPhylloxera = tile.isTreatedForPhylloxera;
        phyllEffects = tile.phyllEffects;
        isOverexposed = tile.isOverexposed;
        hasFungalRot = tile.hasFungalRot;
        enableReplanting = tile.enableReplanting;
        isPurple = tile.isPurple;
        isPreparedForNextGrowth = tile.isPreparedForNextGrowth;

        fruitFliesPlaying = tile.GetFruitFliesPlaying();
        treatedFruitFlyTime = tile.treatedFruitFlyTime;
        treatedPhylloxeraTime = tile.treatedPhylloxeraTime;
        haveTreatedForFruitFlies = tile.haveTreatedForFruitFlies;
        haveTreatedForPhylloxera = tile.haveTreatedForPhylloxera;

        plantingNotificationActive = tile.GetPlantingNotificationBool();

        fruitflyIsRunning = tile.fruitflyIsRunning;
        fruitflyEntryTime = tile.fruitflyEntryTime;
        // The cloud's playing time lets a reload fast-forward the pesticide cloud to where it was.
        fruitflyCloudEntryTime = fruitflyIsRunning ? tile.GetPesticideCloudTime() : 0f;

        phyllIsRunning = tile.phyllIsRunning;
        phyllEntryTime = tile.phyllEntryTime;
        phyllCloudEntryTime = phyllIsRunning ? tile.GetPesticideCloudTime() : 0f;

        trimIsRunning = tile.trimIsRunning;
        trimEntryTime = tile.trimEntryTime;

        optimiseIsRunning = tile.optimiseIsRunning;
        optimiseEntryTime = tile.optimiseEntryTime;

        fertiliseIsRunning = tile.fertiliseIsRunning;
        fertiliseEntryTime = tile.fertiliseEntryTime;

        prepareIsRunning = tile.prepareIsRunning;
        prepareEntryTime = tile.prepareEntryTime;
    }
}
