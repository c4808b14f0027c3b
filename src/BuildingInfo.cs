/*
 * When the object wakes, fills a building's price and maintenance labels from constants on Money.
 * The values are formatted as whole-number currency in Money's culture.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingInfo : MonoBehaviour
{
    public PlainsBuildingTypes buildingType;

    [SerializeField] private Text buildingPrice;
    [SerializeField] private Text maintenanceCost;

    private void Awake()
    {
        System.Globalization.CultureInfo culture = Money.instance.culture;
        // Prices are hard-coded per type; only the workers office is handled.
        switch (buildingType)
        {
            case PlainsBuildingTypes.WorkersOffice:
                buildingPrice.text = Money.WORKERS_OFFICE_INITIAL.ToString("C0", culture);
                maintenanceCost.text = Money.WORKERS_OFFICE_MAINTENANCE.ToString("C0", culture);
                break;
            // Any other type leaves both labels as they were and only logs the type name.
            default:
                print("Unknown building type: " + buildingType);
                break;
        }
    }
}
