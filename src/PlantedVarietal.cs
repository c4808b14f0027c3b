using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One grape type planted on the estate and the tiles it grows on. Through the fruiting months it
/// ripens with the weather and gathers the yield of its tiles; at harvest it becomes a Wine and
/// starts again. It links to live tiles, so it is saved as VarietalData instead.
/// </summary>
public class PlantedVarietal
{
    private const int MIN_RIPENESS = 1;
    private const int MAX_RIPENESS = 10;
    /// <summary>
    /// Share of a tile's monthly yield that fruit flies eat while the tile is infested.
    /// </summary>
    private const float FRUIT_FLY_YIELD_LOSS = 0.2f;

    public GrapeTypes grapeType;
    public List<PlantingTiles> tilesPlanted = new List<PlantingTiles>();
    public int ripeness = MIN_RIPENESS;
    public float varietalYield;
    public bool isOverexposed;
    public bool hasFungalRot;

    /// <summary>
    /// The weather that last changed the ripeness, which is the weather the status checks use.
    /// </summary>
    private WeatherTypes lastWeather;

    /// <summary>
    /// A new varietal starts unripe (1), with no tiles, no yield and no flaws.
    /// </summary>
    public PlantedVarietal(GrapeTypes grapeType)
    {
        this.grapeType = grapeType;
    }

    /// <summary>
    /// Sun and cloud each ripen the grapes by one step and rain sets them back one, within 1..10;
    /// the indicator follows.
    /// </summary>
    public void UpdateVarietalRipeness(WeatherTypes previousWeather)
    {
        lastWeather = previousWeather;

        switch (previousWeather)
        {
            case WeatherTypes.Clear:
            case WeatherTypes.Cloud:
                ripeness++;
                break;
            case WeatherTypes.Rain:
                ripeness--;
                break;
        }
        ripeness = Mathf.Clamp(ripeness, MIN_RIPENESS, MAX_RIPENESS);

        NewRipenessIndicator.instance.MoveIndicator(grapeType, ripeness);
    }

    /// <summary>
    /// Sun on a fruiting vine with no foliage overexposes the grapes; rain on heavy foliage gives
    /// them fungal rot. Either flaw stays until the harvest and is shared by all the varietal's
    /// tiles.
    /// </summary>
    public void CheckForNegativeStatusEffects()
    {
        foreach (PlantingTiles tile in tilesPlanted)
        {
            if (!tile.isPlanted || !tile.isFruiting)
            {
                continue;
            }

            if (lastWeather == WeatherTypes.Clear && tile.foliageStage == FoliageStages.None)
            {
                isOverexposed = true;
            }
            if (lastWeather == WeatherTypes.Rain && tile.foliageStage == FoliageStages.Heavy)
            {
                hasFungalRot = true;
            }
        }

        SetTileStatus();
    }

    /// <summary>
    /// Adds this month's yield of every planted, fruiting tile (GetTileYield), less the share fruit
    /// flies eat on infested tiles. The yield builds up until the harvest.
    /// </summary>
    public void SetVarietalYield()
    {
        float monthlyYield = 0f;
        foreach (PlantingTiles tile in tilesPlanted)
        {
            if (tile.isPlanted && tile.isFruiting)
            {
                float tileYield = tile.GetTileYield();
                if (tile.isFruitFlyInfested)
                {
                    tileYield *= 1f - FRUIT_FLY_YIELD_LOSS;
                }
                monthlyYield += tileYield;
            }
        }

        varietalYield += monthlyYield;
    }

    /// <summary>
    /// The share of the varietal's yield fruit flies take: 0.2 times the share of its planted
    /// tiles that are infested, e.g. 1 of 2 tiles gives 0.1; 0 with no planted tile.
    /// </summary>
    public float GetFruitFlyYieldEffect()
    {
        int numPlanted = GetNumPlantedTiles();
        if (numPlanted == 0)
        {
            return 0f;
        }

        int numInfested = tilesPlanted.FindAll(x => x.isPlanted && x.isFruitFlyInfested).Count;
        return FRUIT_FLY_YIELD_LOSS * numInfested / numPlanted;
    }

    public int GetNumPlantedTiles()
    {
        return tilesPlanted.FindAll(x => x.isPlanted).Count;
    }

    /// <summary>
    /// The harvest: the wine takes the grapes' ripeness, as many barrels as the yield fills
    /// (rounded up, e.g. 1.4 gives 2), the harvest date and the grapes' flaws. A wine from grapes
    /// at full ripeness with no flaw is a vintage. The varietal then starts the next year unripe,
    /// with no yield and no flaws.
    /// </summary>
    public Wine CreateWine()
    {
        TimeController time = TimeController.instance;
        Wine wine = new Wine(grapeType, ripeness, (int)System.Math.Ceiling(varietalYield), time.currentMonth, time.currentYear);

        wine.isOverexposed = isOverexposed;
        wine.hasFungalRot = hasFungalRot;
        wine.canTastePesticide = tilesPlanted.Exists(x => x.CanTastePesticide());
        wine.isVintage = ripeness == MAX_RIPENESS && !wine.isOverexposed && !wine.hasFungalRot && !wine.canTastePesticide;

        ripeness = MIN_RIPENESS;
        varietalYield = 0f;
        isOverexposed = false;
        hasFungalRot = false;
        SetTileStatus();

        return wine;
    }

    private void SetTileStatus()
    {
        foreach (PlantingTiles tile in tilesPlanted)
        {
            tile.isOverexposed = isOverexposed;
            tile.hasFungalRot = hasFungalRot;
            tile.UpdateNegativePlantInfo();
        }
    }
}
