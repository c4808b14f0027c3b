/*
 * Save record for a chateau tile; adds nothing beyond TileData.
 */
using System;

[Serializable]
public class ChateauData : TileData
{
    public ChateauData(ChateauTile tile) : base(tile)
    {
    }
}
