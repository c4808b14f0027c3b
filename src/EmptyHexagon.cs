/*
 * Unbuilt hexagon that picks its tile type. SetFirstTileType draws a weighted first type, and each
 * Reroll draws evenly from the types not yet seen, removing each pick so no type repeats. A
 * hexagon with isLoaded set keeps its stored list and skips the setup in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmptyHexagon : MonoBehaviour
{
    [HideInInspector] public TileTypes selectedType;
    [HideInInspector] public bool isLoaded = false;
    [HideInInspector] public List<TileTypes> possibleTypes = new List<TileTypes>();

    public AxialCoord Coordinate { get; set; }

    public bool IsFilled { get; set; }

    public bool CanReroll { get; set; }

    void Start() {
        // The list starts with every TileTypes value except Chateau and the type already chosen.
        if (!isLoaded) {
            CanReroll = true;
            foreach (TileTypes tileType in System.Enum.GetValues(typeof(TileTypes))) {
                possibleTypes.Add(tileType);
            }
            possibleTypes.Remove(TileTypes.Chateau);
            RemoveSelectedType();
        }
    }

    public int GetNumPossibleTypes() {
        return possibleTypes.Count;
    }

    public void RemoveSelectedType() {
        possibleTypes.Remove(selectedType);
    }

    public void Reroll() {
        ReRollTileType();
        RemoveSelectedType();
        // Once every type has been drawn, rerolling is switched off.
        if (possibleTypes.Count == 0) {
            print("Can no longer reroll");
            CanReroll = false;
        }
    }

    public void SetFirstTileType() {
        // Random.Range with ints excludes 100, so values 0 to 99 give Loam 35%, Stony 21%, Clay
        // 14%, Forest 15%, Lake 9% and Plains 6%.
        int randTile = Random.Range(0, 100);
        if (randTile < 35) {
            selectedType = TileTypes.Loam;
        } else if (randTile < 56) {
            selectedType = TileTypes.Stony;
        } else if (randTile < 70) {
            selectedType = TileTypes.Clay;
        } else if (randTile < 85) {
            selectedType = TileTypes.Forest;
        } else if (randTile < 94) {
            selectedType = TileTypes.Lake;
        } else {
            selectedType = TileTypes.Plains;
        }
    }

    public void ReRollTileType() {
        // Splits 0 to 100 into equal bands, one per remaining type. With four types each band is
        // 25 wide, so a roll of 60 falls below 75 and picks index 2.
        float perc = 100f / GetNumPossibleTypes();
        float randTile = Random.Range(0, 100f);
        
        for (int i = 0; i < GetNumPossibleTypes(); i++) {
            if (randTile < (i+1) * perc) {
                selectedType = possibleTypes[i];
                break;
            }
        }
    }
}
