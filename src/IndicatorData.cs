/*
 * Pairs a grape type with a ripeness level limited to 1..10 in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class IndicatorData
{
    public GrapeTypes grapeType;
    [Range(1, 10)]
    public int ripeness = 1;
}
