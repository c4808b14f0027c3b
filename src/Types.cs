/*
 * Declares the game's enumerations and two serializable data structs. Enum members take implicit
 * integer values from 0 in declaration order, so reordering members changes any value stored or
 * cast as an integer.
 */
using UnityEngine;

public enum ActionTypes
{
    Shears,
    PesticideTreatment,
    FastHarvest,
    PreparePlanting,
    TrimFoliage,
    OptimiseFoliage,
    ClearForest,
    PlantForest,
    FertiliseVines
};

public enum AmbientItems
{
    Lighthouse,
    Boat,
    Parasol
}

public enum BarrelTypes
{
    /// <summary>
    /// Choose is 0, the default value of a BarrelTypes field, so an unset field reads as Choose.
    /// </summary>
    Choose,
    Steel,
    French,
    White
}

public enum BottleTypes
{
    PurpleBottle,
    GreenBottle
}

public enum CrushingMethods
{
    /// <summary>
    /// As with barrels, Choose at 0 is what an unassigned CrushingMethods field holds.
    /// </summary>
    Choose,
    Pipeage,
    Traditional,
    Motorised
}

public enum Distributors
{
    Ferre,
    Hougang,
    Manhattan
}

public enum FlavourTypes {
    Buttery,
    Earthy,
    Smoky,
    Floral,
    Vanilla
};

public enum FoliageStages
{
    /// <summary>
    /// None is 0 and therefore the default stage of an unassigned field.
    /// </summary>
    None,
    Light,
    Optimal,
    Heavy
};

public enum GrapeTypes
{
    Cabernet,
    Chardonnay,
    Sauvignon,
    Merlot,
    Syrah,
    Pinot
};

[System.Serializable]
public struct ItemData
{
    public int minItem;
    public int maxItem;
    public float setHeight;
    public bool randomHeight;
    public GameObject[] prefabs;
}

public enum LidTypes
{
    Screwcap,
    Cork    
}

public enum Months
{
    /// <summary>
    /// MAR is 0 and FEB is 11, so casting an index to Months counts from March.
    /// </summary>
    MAR,APR,MAY,JUN,JUL,AUG,SEP,OCT,NOV,DEC,JAN,FEB
}

public enum PlainsBuildingTypes
{
    WorkersOffice
}

public enum PlantingTileTypes
{
    Clay,
    Loam,
    StonyAndSandy,
}

public enum PressingMethods
{
    Manual,
    SemiMech,
    Mech
}

/// <summary>
/// [System.Serializable] lets Unity's serializer store the three plain float fields.
/// </summary>
[System.Serializable]
public struct SerialVectorData
{
    public float x;
    public float y;
    public float z;
}

public enum Seasons
{
    Spring,
    Summer,
    Autumn,
    Winter,
}

public enum TileTypes
{
    Chateau,
    Loam,
    Stony,
    Clay,
    Lake,
    Forest,
    Plains
}

public enum SupportedLanguages { EN, FR, SCH };
public enum WeatherTypes { Clear, Rain, Cloud };
