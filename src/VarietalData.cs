using System;

/// <summary>
/// The saved form of a PlantedVarietal. Its tiles are not saved here; they are linked again from
/// the loaded tiles once loading has finished.
/// </summary>
[Serializable]
public class VarietalData
{
    public GrapeTypes grapeType;
    public int ripeness;
    public float varietalYield;
}
