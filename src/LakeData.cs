/*
 * Save record for a lake tile; adds nothing beyond TileData.
 */
using System;

[Serializable]
public class LakeData : TileData {

    public LakeData(LakeTile tile) : base(tile)
    {
    }
}
