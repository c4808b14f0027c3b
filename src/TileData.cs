using System;

/// <summary>
/// The saved form of any tile: its type, where it stands and whether it is owned or offered.
/// Subclasses add what their tile type needs.
/// </summary>
[Serializable]
public class TileData
{
    public TileTypes tileType;
    public AxialCoord coordinate;
    public bool isFilled;
    public bool isWhite;

    public TileData(Tile tile)
    {
        tileType = tile.tileType;
        coordinate = tile.Coordinate;
        isFilled = tile.IsFilled;
        isWhite = tile.isWhite;
    }
}
