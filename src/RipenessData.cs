using System;

/// <summary>
/// Save slot for the ripeness indicators. Nothing is stored in it: ripeness is saved with each
/// varietal (VarietalData) and the indicators are rebuilt from the varietals after a load.
/// </summary>
[Serializable]
public class RipenessData
{
}
