using UnityEngine;

/// <summary>
/// The harvest on one planting tile: the vat that fills while the grapes are picked, then the
/// cleared vines.
/// </summary>
public class Harvest : MonoBehaviour
{
    [SerializeField] private GameObject vat;

    private GrapeGenerator[] grapeGenerators;
    private PlantingTiles tile;

    void Awake()
    {
        tile = GetComponent<PlantingTiles>();
        grapeGenerators = GetComponentsInChildren<GrapeGenerator>(true);
    }

    public void FillVat()
    {
        vat.SetActive(true);
    }

    /// <summary>
    /// The grapes go one by one over the harvest's duration.
    /// </summary>
    public void RemoveGrapes(float harvestDuration)
    {
        foreach (GrapeGenerator grapeGenerator in grapeGenerators)
        {
            if (grapeGenerator.gameObject.activeInHierarchy)
            {
                grapeGenerator.HarvestGrapes(harvestDuration);
            }
        }
    }

    public void EmptyVat()
    {
        vat.SetActive(false);
    }

    public void RemoveFoliage()
    {
        tile.RemoveFoliage();
    }
}
