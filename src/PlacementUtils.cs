/*
 * Geometry helpers for scattering items on a hexagonal tile. GetPossibleLocations lays a square
 * grid over the mesh bounds and keeps the points inside a hexagon sized to the bounds width.
 * GetItemPosition then draws and removes points from that list, and GetItemRotation supplies a
 * random yaw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlacementUtils {

    public static List<Vector2> GetPossibleLocations(MeshRenderer meshRend, int splitResolution) {
        List<Vector2> possibleLocalPositions = new List<Vector2>();
        Vector3 size = meshRend.bounds.size;
        Vector2[] boundary = SetBoundary(size);

        // Get possible item positions
        float x = 0;
        float z = 0;
        // The grid spans a fixed 20 units from the negative half-extent, whatever the mesh size;
        // with resolution 8 and width 20, x runs -10, -7.5 … 10.
        float range = 20f;

        // Both loops include splitResolution, giving (8 + 1)² = 81 candidates before the hexagon
        // test.
        for (int j = 0; j <= splitResolution; j++) {
            for (int k = 0; k <= splitResolution; k++) {
                x = (float) k / splitResolution * range - size.x / 2;
                z = (float) j / splitResolution  * range - size.z / 2;

                Vector2 potentialPos = new Vector2(x, z);

                if (HexagonContainsPoint(boundary, potentialPos)) {
                    possibleLocalPositions.Add(potentialPos);
                }
            }
        }

        return possibleLocalPositions;
    }

    // ------------------------------------------------------------

    private static Vector2[] SetBoundary(Vector3 size) {
        Vector2[] vectors = new Vector2[6];
        int numVertexes = 6;
        float radius = size.x / 2;

        for (int i = 0; i < numVertexes; i++) {
            // Vertices start at π/2 and step 60°, so one corner points along +z in the x-z plane;
            // the radius is half the bounds width.
            float angle = i * 2f * Mathf.PI / numVertexes + Mathf.PI / 2;
            vectors[i] = new Vector2(
                radius * Mathf.Cos(angle),
                radius * Mathf.Sin(angle)
            );
        }

        return vectors;
    }

    private static bool HexagonContainsPoint(Vector2[] boundary, Vector2 testPosition) {
        bool c = false;
        int i = 0;
        int j = boundary.Length - 1;

        // Even-odd ray test: j trails i so each pass checks edge (j, i). c flips for every edge
        // crossed by a ray from the point toward +x, and an odd count means inside.
        for (; i < boundary.Length; j = i++) {
            if (((boundary[i].y > testPosition.y) != (boundary[j].y > testPosition.y))
                && (testPosition.x < (boundary[j].x - boundary[i].x) * (testPosition.y - boundary[i].y)
                / (boundary[j].y - boundary[i].y) + boundary[i].x)
                ) {
                c = !c;
            }
        }

        return c;
    }

    // ------------------------------------------------------------

    public static Vector3 GetItemPosition(List<Vector2> possibleLocalPositions, float height) {
        // Position
        int index = UnityEngine.Random.Range(0, possibleLocalPositions.Count);
        // An empty list makes this index throw, so callers must request no more items than there
        // are candidates.
        Vector2 potentialPos = possibleLocalPositions[index];
        // The chosen point is removed below, so no two items on a tile share a spot.
        Vector3 localPosition = new Vector3(potentialPos.x, height, potentialPos.y);
        // Remove position
        possibleLocalPositions.Remove(potentialPos);

        return localPosition;
    }

    public static Quaternion GetItemRotation() {
        // Rotation
        int rotationY = UnityEngine.Random.Range(0, 360);
        // Whole degrees 0 to 359 about the vertical axis.
        return Quaternion.Euler(0, rotationY, 0);
    }
}
