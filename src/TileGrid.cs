/*
 * Builds a hexagonal grid of axial coordinates with radius width (3), mapping each coordinate to a
 * local position and listing every coordinate as empty at first.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TileGrid 
{
	private float inRadius;
	private float circumRadius;
	private float spacing = 0.515f;
	private int width = 3;
    [SerializeField] public Dictionary<AxialCoord, Vector3> coordToPositions = new Dictionary<AxialCoord, Vector3>();
    [SerializeField] public List<AxialCoord> emptyCoords = new List<AxialCoord>();

	public TileGrid()
	{

	}

    public TileGrid(MeshRenderer renderer)
    {        
        Vector3 size = renderer.bounds.size;
        circumRadius = size.z;
        // The inner radius is circumRadius times √3/2, the centre-to-edge distance of a regular
        // hexagon with that circumradius.
        inRadius = (circumRadius * Mathf.Sqrt(3)) / 2f;

        CreateHexagonalGrid();
    }

	private void CreateHexagonalGrid()
	{
		Vector3 position = Vector3.zero;

		for (int q = -width; q <= width; q++)
		{
			// Limits r so that |q + r| is at most width too: q = -3 gives r from 0 to 3, q = 0
			// gives -3 to 3, and the whole grid has 37 cells.
			int r1 = Mathf.Max(-width, (-q - width));
			int r2 = Mathf.Min(width, (-q + width));

			for (int r = r1; r <= r2; r++)
			{
				// Each row shifts by half a cell per step in r: q = 0, r = 1 sits at x =
				// inRadius·spacing, z = 1.5·circumRadius·spacing.
				position.x = (2 * inRadius) * (q + r / 2f) * spacing;
				position.z = (circumRadius * 1.5f) * r * spacing;

                AxialCoord coord = new AxialCoord(q, r);
                // Dictionary.Add throws on a repeated key, which these loop bounds never produce.
                coordToPositions.Add(coord, position);

                emptyCoords.Add(coord);
			}
		}
	}
}
