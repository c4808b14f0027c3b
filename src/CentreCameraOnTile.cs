using UnityEngine;

/// <summary>
/// Marks a tile that the camera can be centred on; TileManager.GetAllCamTiles lists them.
/// </summary>
public class CentreCameraOnTile : MonoBehaviour
{
}
