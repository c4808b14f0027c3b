using System;
using System.Collections.Generic;

/// <summary>
/// The saved map: empty hexagons, offered (white) tiles and owned tiles. The lists start empty
/// and TileManager appends to them.
/// </summary>
[Serializable]
public class TileManagerData
{
    public List<EmptyHexagonData> empties = new List<EmptyHexagonData>();
    public List<TileData> whiteTiles = new List<TileData>();
    public List<TileData> ownedTiles = new List<TileData>();
}
