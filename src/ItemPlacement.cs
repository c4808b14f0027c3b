/*
 * Scatters random prefabs over a hexagonal tile when it wakes. Candidate spots come from
 * PlacementUtils as a grid clipped to the tile's hexagon. Each ItemData entry then spawns a random
 * count of its prefabs, and every placement removes its spot from the shared list, so later
 * entries draw from what earlier ones left.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPlacement : MonoBehaviour {

    private const int SPLIT_RESOLUTION = 8;

    [SerializeField]
    private ItemData[] itemDatas;

    private float tileHeight;

    private List<Vector2> possibleLocalPositions = new List<Vector2>();

    //----------------------------------------------------------------------

    private void Awake() {
        MeshRenderer meshRend = GetComponent<MeshRenderer>();

        // The mesh bounds height sets the deepest random height for items.
        tileHeight = meshRend.bounds.size.y;

        possibleLocalPositions = PlacementUtils.GetPossibleLocations(
            meshRend, SPLIT_RESOLUTION
        );

        foreach(ItemData itemData in itemDatas) {
            // Only logs; placement still runs for this entry.
            if (itemData.minItem + itemData.maxItem > possibleLocalPositions.Count) {
                Debug.LogError(
                    "TOO MANY ITEMS TO PLACE! There are only "
                    + possibleLocalPositions.Count + " spaces."
                );
            }

            AddItem(
                itemData.minItem,
                itemData.maxItem,
                itemData.randomHeight,
                itemData.prefabs,
                itemData.setHeight
            );
        }
    }

    //----------------------------------------------------------------------

    private void AddItem(int minAmount, int maxAmount, bool randomHeight, GameObject[] prefabList, float setHeight) {

        // Integer Range excludes maxAmount, so min 2 and max 5 give 2, 3 or 4 items.
        int itemAmount = Random.Range(minAmount, maxAmount);

        for (int i = 0; i < itemAmount; i++) {

            // Select random prefab
            int index = Random.Range(0, prefabList.Length);

            // Position
            float height = randomHeight ? Random.Range(-tileHeight, -2f) : setHeight;
            // Random heights fall between -tileHeight and -2 in local y.
            Vector3 localPosition = PlacementUtils.GetItemPosition(possibleLocalPositions, height);

            // Rotation
            Quaternion localRotation = PlacementUtils.GetItemRotation();

            // Instantiate item
            GameObject newItem = Instantiate(prefabList[index]);
            newItem.transform.SetParent(transform);
            newItem.transform.localPosition = localPosition;
            // Rotation is assigned in world space, unlike the local position.
            newItem.transform.rotation = localRotation;
        }
    }
}
