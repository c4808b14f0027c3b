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
                buildingPrice.text = 15000f.ToString("C0", culture);
                maintenanceCost.text = 500f.ToString("C0", culture);
                break;
            default:
                print("Unknown building type: " + buildingType);
                break;
        }
    }
}
