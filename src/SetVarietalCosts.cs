/*
 * Fills two labels with the planting price and maintenance cost that Money defines for the
 * configured grape type. The costs are shown as whole currency in Money's culture.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class SetVarietalCosts : MonoBehaviour
{
    [SerializeField] GrapeTypes grapeType;
    [SerializeField] Text plantingPrice;
    [SerializeField] Text maintenanceCost;

    private void Awake()
    {
        // This relies on Money's Awake having already run. Otherwise instance is null here.
        CultureInfo culture = Money.instance.culture;

        switch (grapeType)
        {
            case GrapeTypes.Cabernet:
                // "C0" drops decimals, so 5000 shows as "$5,000".
                plantingPrice.text = Money.CABERNET_INITIAL.ToString("C0", culture);
                maintenanceCost.text = Money.CABERNET_MAINTENANCE.ToString("C0", culture);
                break;
            case GrapeTypes.Chardonnay:
                plantingPrice.text = Money.CHARDONNAY_INITIAL.ToString("C0", culture);
                maintenanceCost.text = Money.CHARDONNAY_MAINTENANCE.ToString("C0", culture);
                break;
            case GrapeTypes.Merlot:
                plantingPrice.text = Money.MERLOT_INITIAL.ToString("C0", culture);
                maintenanceCost.text = Money.MERLOT_MAINTENANCE.ToString("C0", culture);
                break;
            case GrapeTypes.Sauvignon:
                plantingPrice.text = Money.SAUVIGNON_INITIAL.ToString("C0", culture);
                maintenanceCost.text = Money.SAUVIGNON_MAINTENANCE.ToString("C0", culture);
                break;
            case GrapeTypes.Syrah:
                plantingPrice.text = Money.SYRAH_INITIAL.ToString("C0", culture);
                maintenanceCost.text = Money.SYRAH_MAINTENANCE.ToString("C0", culture);
                break;
            case GrapeTypes.Pinot:
                plantingPrice.text = Money.PINOT_INITIAL.ToString("C0", culture);
                maintenanceCost.text = Money.PINOT_MAINTENANCE.ToString("C0", culture);
                break;
            // An unmatched type leaves both labels unchanged and only logs the value.
            default:
                print("Unknown grape type: " + grapeType);
                break;
        }
    }
}
