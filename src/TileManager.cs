/*
 * Maintains a hexagonal board addressed by AxialCoord with three lists: owned tiles, white
 * placeholder tiles offered around them, and empty hexagon markers holding each free cell's
 * candidate types. A new game places three owned tiles, then surrounds them with empties and white
 * tiles; AddColouredTile promotes a white tile to owned and extends the ring. tileGrid maps
 * coordinates to positions and tracks still-free coordinates, which owned tiles are removed from.
 * OnSerialise copies the lists into save data; OnDeserialise destroys current objects and rebuilds
 * them from it.
 */
using BrariMex;
using System.Collections.Generic;
using UnityEngine;

public class TileManager : AbstractSerialiser
{
    /// <summary>
    /// Assigned in Awake, so it is set before any Start runs.
    /// </summary>
    public static TileManager instance;

    [SerializeField]
    private GameObject emptyPrefab;

    [SerializeField]
    private Tile chateauPrefab, clayPrefab, loamPrefab, stonyPrefab, lakePrefab;
    [SerializeField]
    private Tile[] forestPrefabs;
    [SerializeField]
    private Tile plainsPrefab;

    private TileGrid tileGrid;

    private List<EmptyHexagon> empties = new List<EmptyHexagon>();
    public List<Tile> whiteTiles = new List<Tile>();
    public List<Tile> ownedTiles = new List<Tile>();
    private List<Tile> prefabList = new List<Tile>();

    /// <summary>
    /// The six neighbour offsets; each triple sums to zero, so adding one to a coordinate steps to
    /// an adjacent hexagon.
    /// </summary>
    private AxialCoord[] directions = new AxialCoord[]
    {
        new AxialCoord(1, -1, 0),
        new AxialCoord(1, 0, -1),
        new AxialCoord(0, 1, -1),
        new AxialCoord(-1, 1, 0),
        new AxialCoord(-1, 0, 1),
        new AxialCoord(0, -1, 1)
    };

    public override void OnSerialise(ref AllDataContainer allData)
    {
        // Appends to the lists already held in allData; nothing here clears them.
        foreach (EmptyHexagon eh in empties)
        {
            var data = new EmptyHexagonData(eh);
            allData.tileManagerData.empties.Add(data);
        }

        foreach (var wt in whiteTiles)
        {
            TileData tileData = GetData(wt);
            allData.tileManagerData.whiteTiles.Add(tileData);
        }

        foreach (var ot in ownedTiles)
        {
            TileData tileData = GetData(ot);
            allData.tileManagerData.ownedTiles.Add(tileData);
        }
    }

    /// <summary>
    /// Builds a save record by tileType, casting to the matching subclass; the three soil types
    /// share PlantingTileData, and an unrecognised type is logged and returns null, which
    /// OnSerialise still adds.
    /// </summary>
    private TileData GetData(Tile tile)
    {
        TileTypes type = tile.tileType;
        TileData tileData = null;

        switch (type)
        {
            case TileTypes.Chateau:
                tileData = new ChateauData((ChateauTile)tile);
                break;
            case TileTypes.Clay:
            case TileTypes.Loam:
            case TileTypes.Stony:
                tileData = new PlantingTileData((PlantingTiles)tile);
                break;
            case TileTypes.Lake:
                tileData = new LakeData((LakeTile)tile);
                break;
            case TileTypes.Forest:
                tileData = new ForestData((ForestTile)tile);
                break;
            case TileTypes.Plains:
                tileData = new PlainsData((PlainsTile)tile);
                break;
            default:
                print("Trying to save unrecognised tile type: " + type);
                break;
        }

        return tileData;
    }

    public override void OnDeserialise(ref AllDataContainer allData)
    {
        // Destroy takes effect at the end of the frame, so the old objects still exist while new
        // ones are created, though they are already out of the lists.
        foreach (EmptyHexagon eh in empties)
        {
            Destroy(eh.gameObject);
        }

        empties.Clear();

        foreach (Tile wt in whiteTiles)
        {
            Destroy(wt.gameObject);
        }

        whiteTiles.Clear();

        foreach (Tile ot in ownedTiles)
        {
            Destroy(ot.gameObject);
        }

        ownedTiles.Clear();

        List<EmptyHexagonData> emptyHexData = allData.tileManagerData.empties;
        List<TileData> whiteTileData = allData.tileManagerData.whiteTiles;
        List<TileData> ownedTileData = allData.tileManagerData.ownedTiles;

        for (int i = 0; i < emptyHexData.Count; i++)
        {
            EmptyHexagonData data = emptyHexData[i];
            
            // Uses InstantiateEmpty rather than AddEmpty, so no white tile is created here; white
            // tiles are rebuilt from their own saved list below.
            EmptyHexagon eh = InstantiateEmpty(data.GetPosition(), data.coordinate, data.isFilled);
            // The saved type choices and reroll flag take the place of what SetFirstTileType would
            // pick for a fresh empty.
            eh.isLoaded = true;
            eh.CanReroll = data.canReroll;
            eh.selectedType = data.selectedType;
            eh.possibleTypes = data.possibleTypes;
            
            empties.Add(eh);
        }

        for (int i = 0; i < whiteTileData.Count; i++)
        {
            Tile whiteTile = InstantiateFromTileType(whiteTileData[i]);
            whiteTiles.Add(whiteTile);
        }

        // The grid's empty coordinates start again from the loaded owned tiles.
        tileGrid = new TileGrid(loamPrefab.GetComponent<MeshRenderer>());

        for (int i = 0; i < ownedTileData.Count; i++)
        {
            Tile ownedTile = InstantiateFromTileType(ownedTileData[i]);
            ownedTiles.Add(ownedTile);
            // Only owned tiles leave emptyCoords; restored white tiles still count as free.
            tileGrid.emptyCoords.Remove(ownedTile.Coordinate);
        }
    }

    /// <summary>
    /// Recreates a tile from its record: soil types are instantiated here and filled by
    /// LoadPlantingTile, the others go through their Load methods; the tile is then parented here
    /// and moved to its coordinate's grid position.
    /// </summary>
    private Tile InstantiateFromTileType(TileData data)
    {
        TileTypes type = data.tileType;
        Tile tile = null;
        
        switch (type)
        {
            case TileTypes.Chateau:
                tile = LoadChateau((ChateauData)data);
                break;
            case TileTypes.Clay:
                // The prefab fields are typed Tile, so the clone is cast to the concrete class the
                // record's type implies.
                var clay = (ClayTile)Instantiate(clayPrefab);
                LoadPlantingTile(clay, (PlantingTileData)data);
                tile = clay;
                break;
            case TileTypes.Loam:
                var loam = (LoamTile)Instantiate(loamPrefab);
                LoadPlantingTile(loam, (PlantingTileData)data);
                tile = loam;
                break;
            case TileTypes.Stony:
                var stony = (StonyTile)Instantiate(stonyPrefab);
                LoadPlantingTile(stony, (PlantingTileData)data);
                tile = stony;
                break;
            case TileTypes.Lake:
                tile = LoadLake((LakeData)data);
                break;
            case TileTypes.Forest:
                tile = LoadForest((ForestData)data);
                break;
            case TileTypes.Plains:
                tile = LoadPlains((PlainsData)data);
                break;
            default:
                print("Trying to load unrecognised tile type: " + type);
                break;
        }

        tile.transform.SetParent(transform);
        AxialCoord coord = data.coordinate;
        Vector3 pos;
        // If the coordinate is missing, TryGetValue leaves pos at Vector3.zero and the tile sits
        // at the origin.
        tileGrid.coordToPositions.TryGetValue(coord, out pos);
        tile.transform.position = pos;

        return tile;
    }

    private Tile LoadChateau(ChateauData data)
    {
        ChateauTile chateau = (ChateauTile)Instantiate(chateauPrefab);
        chateau.Coordinate = data.coordinate;
        chateau.IsFilled = data.isFilled;
        chateau.isWhite = data.isWhite;

        return chateau;
    }

    private Tile LoadLake(LakeData data)
    {
        LakeTile lake = (LakeTile)Instantiate(lakePrefab);
        lake.Coordinate = data.coordinate;
        lake.IsFilled = data.isFilled;
        lake.isWhite = data.isWhite;

        if (!lake.IsFilled)
        {
            lake.MakeWhite();
        }

        return lake;
    }
    
    private Tile LoadForest(ForestData data)
    {
        // forestIndex selects the saved forest variant and must be a valid index into
        // forestPrefabs.
        var prefab = forestPrefabs[data.forestIndex];
        ForestTile forest = (ForestTile)Instantiate(prefab);
        forest.Coordinate = data.coordinate;
        forest.IsFilled = data.isFilled;
        forest.isWhite = data.isWhite;
        forest.clearing = data.clearing;
        forest.clearForestIsRunning = data.clearForestIsRunning;
        forest.entryTime = data.entryTime;
        forest.actionDuration = data.actionDuration;
        forest.progressBarStartVal = data.progressBarStartVal;

        if (!forest.IsFilled)
        {
            forest.MakeWhite();
        }

        // Called only after entryTime, actionDuration and progressBarStartVal have been assigned
        // above.
        if (forest.clearForestIsRunning)
        {
            forest.RestartClearForest();
        }

        return forest;
    }

    private Tile LoadPlains(PlainsData data)
    {
        PlainsTile plains = (PlainsTile)Instantiate(plainsPrefab);
        plains.Coordinate = data.coordinate;
        plains.IsFilled = data.isFilled;
        plains.isWhite = data.isWhite;
        plains.builtWorkersOffice = data.builtWorkersOffice;
        plains.planting = data.planting;
        plains.plantForestIsRunning = data.plantForestIsRunning;
        plains.entryTime = data.entryTime;
        plains.actionDuration = data.actionDuration;
        plains.progressBarStartVal = data.progressBarStartVal;

        if (!plains.IsFilled)
        {
            plains.MakeWhite();
        }

        if (plains.builtWorkersOffice)
        {
            plains.ActivateWorkersOffice();
        }

        if (plains.plantForestIsRunning)
        {
            plains.RestartPlantForest();
        }

        return plains;
    }

    private void LoadPlantingTile(PlantingTiles plantedTile, PlantingTileData data)
    {
        // All saved state is assigned before the MakeWhite, ActivateVines and notification calls
        // below, so those calls run with the loaded flags in place.
        plantedTile.Coordinate = data.coordinate;
        plantedTile.IsFilled = data.isFilled;
        plantedTile.isWhite = data.isWhite;
        plantedTile.isPlanted = data.isPlanted;
        plantedTile.isFruiting = data.isFruiting;
        plantedTile.plantedType = data.plantedType;
        plantedTile.foliageStage = data.foliageStage;

        // Foliage and grape timers are restored only for fruiting vines.
        if (plantedTile.isFruiting)
        {
            plantedTile.SetFoliageTime(data.foliageTime);
            plantedTile.SetGrapeTime(data.grapeTime);
        }

        plantedTile.vineAge = data.vineAge;

        plantedTile.isFruitFlyInfested = data.isFruitFlyInfested;
        plantedTile.isTreatedForPhylloxera = data.isTreatedForPhylloxera;
        
        plantedTile.phyllEffects = data.phyllEffects;
        plantedTile.isOverexposed = data.isOverexposed;
        plantedTile.hasFungalRot = data.hasFungalRot;
        plantedTile.enableReplanting = data.enableReplanting;
        plantedTile.isPurple = data.isPurple;
        plantedTile.isPreparedForNextGrowth = data.isPreparedForNextGrowth;
        
        plantedTile.SetFruitFlies(data.fruitFliesPlaying);
        plantedTile.treatedFruitFlyTime = data.treatedFruitFlyTime;
        plantedTile.treatedPhylloxeraTime = data.treatedPhylloxeraTime;

        plantedTile.haveTreatedForFruitFlies = data.haveTreatedForFruitFlies;
        plantedTile.haveTreatedForPhylloxera = data.haveTreatedForPhylloxera;

        if (!plantedTile.IsFilled)
        {
            plantedTile.MakeWhite();
        }

        if (plantedTile.isPlanted)
        {
            plantedTile.ActivateVines();

            if (plantedTile.isFruiting)
            {
                plantedTile.ReactivateFoliage();
            }
        }

        if (plantedTile.phyllEffects.isDead)
        {
            plantedTile.ActivateVineDeathNotification();
        }

        if (data.plantingNotificationActive)
        {
            plantedTile.ActivatePlantingNotification();
        }

        // Each running flag and its entry times are assigned before the matching Restart call, and
        // every Restart call is made whether or not its flag is set.
        plantedTile.fruitflyIsRunning = data.fruitflyIsRunning;
        plantedTile.fruitflyEntryTime = data.fruitflyEntryTime;
        plantedTile.fruitflyCloudEntryTime = data.fruitflyCloudEntryTime;
        plantedTile.RestartFruitflyTreatment();

        plantedTile.phyllIsRunning = data.phyllIsRunning;
        plantedTile.phyllEntryTime = data.phyllEntryTime;
        plantedTile.phyllCloudEntryTime = data.phyllCloudEntryTime;
        plantedTile.RestartPhylloxeraTreatment();

        plantedTile.trimIsRunning = data.trimIsRunning;
        plantedTile.trimEntryTime = data.trimEntryTime;
        plantedTile.RestartTrimFoliage();

        plantedTile.optimiseIsRunning = data.optimiseIsRunning;
        plantedTile.optimiseEntryTime = data.optimiseEntryTime;
        plantedTile.RestartOptimiseFoliage();

        plantedTile.fertiliseIsRunning = data.fertiliseIsRunning;
        plantedTile.fertiliseEntryTime = data.fertiliseEntryTime;
        plantedTile.RestartFertiliseVines();

        plantedTile.prepareIsRunning = data.prepareIsRunning;
        plantedTile.prepareEntryTime = data.prepareEntryTime;
        plantedTile.RestartPrepareForNextGrowth();
    }

    private void Awake()
    {
        // Runs before any Start, so instance and prefabList are ready when other objects start.
        instance = this;
        InitialisePrefabList();
    }

    public List<CentreCameraOnTile> GetAllCamTiles()
    {
        // Returns a new, empty list on every call.
        return new List<CentreCameraOnTile>();
    }

    private void Start()
    {
        // The grid must exist before any tile is placed, since AddTile and the empty placement
        // look positions up in it.
        tileGrid = new TileGrid(loamPrefab.GetComponent<MeshRenderer>());
        InitialiseGame();
    }

    private void InitialisePrefabList()
    {
        prefabList.Add(chateauPrefab);
        prefabList.Add(clayPrefab);
        prefabList.Add(loamPrefab);
        prefabList.Add(stonyPrefab);
        prefabList.Add(lakePrefab);
        // All forest variants are added, so a type shared by several prefabs gives
        // AddWhiteTileOfType several to choose from.
        prefabList.AddRange(forestPrefabs);
        prefabList.Add(plainsPrefab);
    }

    /// <summary>
    /// Builds the opening board: three owned tiles at fixed coordinates, then the empties and white
    /// tiles around them.
    /// </summary>
    private void InitialiseGame()
    {
        AddTile(chateauPrefab, new AxialCoord(0, 0));
        AddTile(loamPrefab, new AxialCoord(1, 0));

        GetRandomEnvironmentalTile();
        
        AddEmptyTiles();
    }
    
    private void GetRandomEnvironmentalTile()
    {
        //get random environmental tile
        
        int rand = Random.Range(0, forestPrefabs.Length);
        // The forest variant is chosen first, then lake, that forest or plains each with chance
        // 1/3, since integer Random.Range excludes its upper bound.
        var envirTiles = new Tile[] { lakePrefab, forestPrefabs[rand], plainsPrefab };
        int randIndex = Random.Range(0, envirTiles.Length);
        Tile prefab = envirTiles[randIndex];
        
        AddTile(prefab, new AxialCoord(0, 1));
    }

    private void AddEmptyTiles()
    {
        // Each owned tile gets a filled empty under it, for which AddWhiteTile creates nothing;
        // only the neighbours added next receive white tiles.
        foreach (Tile tile in ownedTiles)
        {
            AddEmpty(tile.transform.position, tile.Coordinate, true);
        }

        UpdateEmptyTiles();
    }

    private void UpdateEmptyTiles()
    {
        HashSet<AxialCoord> emptyNeighbours = GetEmptyNeighbours();

        foreach (AxialCoord coord in emptyNeighbours)
        {
            Vector3 pos;
            tileGrid.coordToPositions.TryGetValue(coord, out pos);

            AddEmpty(pos, coord, false);
        }
    }

    /// <summary>
    /// Collects free cells adjacent to any owned tile: a candidate must still be in emptyCoords,
    /// which excludes owned cells, and must not already hold an EmptyHexagon. The HashSet keeps a
    /// cell that borders two owned tiles once, though it is found twice.
    /// </summary>
    private HashSet<AxialCoord> GetEmptyNeighbours()
    {
        HashSet<AxialCoord> emptyNeighbours = new HashSet<AxialCoord>();

        for (int i = 0; i < ownedTiles.Count; i++)
        {
            Tile t = ownedTiles[i];
            for (int j = 0; j < 6; j++)
            {
                AxialCoord coord = t.Coordinate + directions[j];
                if (tileGrid.emptyCoords.Contains(coord))
                {
                    // Linear search over all empties for each candidate, so the cost grows with
                    // owned tiles times empties.
                    if (empties.Find(x => x.Coordinate.Equals(coord)) == null)
                    {
                        emptyNeighbours.Add(coord);
                    }
                }
            }
        }

        return emptyNeighbours;
    }

    private EmptyHexagon InstantiateEmpty(Vector3 pos, AxialCoord co, bool isFilled)
    {
        GameObject eProx = Instantiate(emptyPrefab);
        Vector3 p = pos;
        // Fixed height for every empty marker, whatever the y of the grid position.
        p.y = -11.52f;
        eProx.transform.position = p;
        // SetParent keeps the world position just assigned.
        eProx.transform.SetParent(transform);
        var em = eProx.GetComponent<EmptyHexagon>();
        em.Coordinate = co;
        em.IsFilled = isFilled;

        return em;
    }

    private void AddEmpty(Vector3 pos, AxialCoord co, bool isFilled)
    {
        var em = InstantiateEmpty(pos, co, isFilled);
        
        AddWhiteTile(em);
        empties.Add(em);
    }

    /// <summary>
    /// Returns null without creating anything when the coordinate is not on the grid; otherwise the
    /// clone keeps the prefab's rotation, is placed in this object's local space and turned white.
    /// </summary>
    private Tile AddWhiteTile(Tile selectedPrefab, AxialCoord co)
    {
        if (tileGrid.coordToPositions.TryGetValue(co, out var pos))
        {
            Tile whiteTile = Instantiate(selectedPrefab);
            whiteTile.transform.SetParent(transform);
            whiteTile.transform.localPosition = pos;
            whiteTile.transform.localRotation = selectedPrefab.transform.localRotation;
            whiteTile.Coordinate = co;
            whiteTile.MakeWhite();

            return whiteTile;
        }

        return null;
    }

    /// <summary>
    /// Only drops the tile from ownedTiles; its coordinate is not returned to emptyCoords and no
    /// empties change.
    /// </summary>
    public void RemoveOwnedTile(Tile tile)
    {
        ownedTiles.Remove(tile);
    }

    /// <summary>
    /// The coordinate leaves emptyCoords before UpdateEmptyTiles runs, so the promoted tile's own
    /// cell gets no new empty while the free cells around it do.
    /// </summary>
    public void AddColouredTile(Tile tile)
    {
        ownedTiles.Add(tile);
        tileGrid.emptyCoords.Remove(tile.Coordinate);
        whiteTiles.Remove(tile);
        UpdateEmptyTiles();
    }

    public List<Tile> GetFullNeighbours(Tile tile)
    {
        List<Tile> fullNeighbours = new List<Tile>();
        for (int i = 0; i < 6; i++)
        {
            var coord = tile.Coordinate + directions[i];
            var fullTile = ownedTiles.Find(x => x.Coordinate.Equals(coord));
            // Unity's bool conversion is false for null and destroyed objects, so up to six live
            // owned neighbours are returned.
            if (fullTile)
            {
                fullNeighbours.Add(fullTile);
            }
        }

        return fullNeighbours;
    }

    /// <summary>
    /// On success the tile is filled, not white, added to ownedTiles and its coordinate leaves
    /// emptyCoords; on a missing coordinate the error is logged and none of this bookkeeping
    /// happens.
    /// </summary>
    private void AddTile(Tile prefab, AxialCoord coords)
    {
        Tile fullTile = Instantiate(prefab);

        if (tileGrid.coordToPositions.TryGetValue(coords, out Vector3 pos))
        {
            fullTile.transform.SetParent(transform);
            fullTile.transform.position = pos;

            fullTile.Coordinate = coords;
            fullTile.IsFilled = true;
            fullTile.isWhite = false;

            ownedTiles.Add(fullTile);
            tileGrid.emptyCoords.Remove(coords);
        }
        else
        {
            Debug.LogError($"Couldn't find coordinates {coords} in coordToPositions dictionary");
        }
    }

    /// <summary>
    /// One match is used directly and several are chosen between at random, e.g. three forest
    /// variants give each a 1/3 chance.
    /// </summary>
    public Tile AddWhiteTileOfType(TileTypes selectedType, AxialCoord Coordinate)
    {
        List<Tile> defaultPrefabs = prefabList.FindAll(x => x.tileType == selectedType);

        Tile prefab;
        int numPrefabs = defaultPrefabs.Count;
        if (numPrefabs == 1)
        {
            prefab = defaultPrefabs[0];
        }
        else
        {
            int rand = Random.Range(0, numPrefabs);
            prefab = defaultPrefabs[rand];
        }

        return AddWhiteTile(prefab, Coordinate);
    }

    public int GetRerollsLeft(AxialCoord coord)
    {
        EmptyHexagon eh = empties.Find(x => x.Coordinate.Equals(coord));

        // Expects an empty at coord; the count of its remaining possible types is reported as
        // rerolls left.
        return eh.GetNumPossibleTypes();
    }

    public void Reroll(AxialCoord coord, Tile tileToReroll)
    {
        EmptyHexagon eh = empties.Find(x => x.Coordinate.Equals(coord));

        // The empty's selectedType changes first, then a white tile of the new type replaces the
        // old one in whiteTiles and is coloured at once; the old tile is only taken out of the
        // list here.
        eh.Reroll();

        whiteTiles.Remove(tileToReroll);

        Tile newWhiteTile = AddWhiteTileOfType(eh.selectedType, eh.Coordinate);

        whiteTiles.Add(newWhiteTile);

        newWhiteTile.ColourTile();
    }

    /// <summary>
    /// Forest gives a random forest variant and any other type gives plains; the result becomes an
    /// owned tile through AddTile, with no empties added around it.
    /// </summary>
    public void SwapTile(AxialCoord coord, TileTypes swapTo)
    {
        int rand = Random.Range(0, forestPrefabs.Length);

        Tile prefab = swapTo == TileTypes.Forest ? forestPrefabs[rand] : plainsPrefab;

        AddTile(prefab, coord);
    }

    public bool CanReroll(AxialCoord coord)
    {
        EmptyHexagon eh = empties.Find(x => x.Coordinate.Equals(coord));

        return eh.CanReroll;
    }

    private void AddWhiteTile(EmptyHexagon eh)
    {
        // Filled empties lie under owned tiles and get no white tile; for the rest, the type
        // chosen by these two calls decides the prefab.
        if (!eh.IsFilled)
        {
            eh.SetFirstTileType();
            eh.RemoveSelectedType();
            Tile wt = AddWhiteTileOfType(eh.selectedType, eh.Coordinate);
            whiteTiles.Add(wt);
        }
    }

    public void MakeUnfilledTilesWhite()
    {
        foreach (var wt in whiteTiles)
        {
            // Only tiles that are both unfilled and currently coloured go back to white.
            if (!wt.IsFilled && !wt.isWhite)
            {
                wt.ReWhiten();
            }
        }
    }

    public int GetNumOwnedTiles()
    {
        return ownedTiles.Count;
    }
}
