/*
 * Save record for an empty hex slot: its axial coordinate, fill and reroll flags, selected and
 * candidate tile types, and world position.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class EmptyHexagonData {

    public SerialisableTransformData transform;

    public AxialCoord coordinate;

    public bool isFilled;

    public bool canReroll;

    public TileTypes selectedType;

    public List<TileTypes> possibleTypes = new List<TileTypes>();

    public EmptyHexagonData(EmptyHexagon hex) {
        coordinate = hex.Coordinate;  //Used hex.Coordinate to avoid calling get_Coordinates before it is set -> -> crash
        isFilled = hex.IsFilled;
        canReroll = hex.CanReroll;

        selectedType = hex.selectedType;
        // Takes the hex's own list reference, so later changes to the hex's list show up here
        // until serialisation.
        possibleTypes = hex.possibleTypes;
        transform.SetPosition(hex.transform.position);
    }

    public Vector3 GetPosition() {
        return transform.GetUnityPosition();
    }

}
