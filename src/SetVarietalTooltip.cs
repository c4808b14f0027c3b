/*
 * Fills the localised plant-cost tooltip with the grape's cost and seed amount. GetIndexes records
 * the position just after each '$' in the text. The seed value is inserted after the second sign
 * and the cost after the first. The localised text must contain at least two '$' signs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetVarietalTooltip : MonoBehaviour
{
    const char DOLLAR = '$';
    [SerializeField]
    GrapeTypes grapeType;
    private DynamicTooltip tooltip;

    private void Awake()
    {
        tooltip = GetComponent<DynamicTooltip>();
        float cost = 0f;
        float seed = 0f;
        string translationKey = "PlantCostTT";
        // Localisation.instance must exist before this Awake runs.
        string text = Localisation.instance.GetText(translationKey);
        List<int> moneyIndex = GetIndexes(text);


        switch (grapeType)
        {
            case GrapeTypes.Cabernet:
                cost = Money.CABERNET_INITIAL;
                seed = 100f;
                break;
            case GrapeTypes.Chardonnay:
                cost = Money.CHARDONNAY_INITIAL;
                seed = 100f;
                break;
            case GrapeTypes.Merlot:
                cost = Money.MERLOT_INITIAL;
                seed = 100f;
                break;
            case GrapeTypes.Pinot:
                cost = Money.PINOT_INITIAL;
                seed = 100f;
                break;
            case GrapeTypes.Sauvignon:
                cost = Money.SAUVIGNON_INITIAL;
                seed = 100f;
                break;
            case GrapeTypes.Syrah:
                cost = Money.SYRAH_INITIAL;
                seed = 100f;
                break;
            // An unknown grape type leaves both cost and seed at 0.
            default:
                print("Unknown grape type");
                break;
        }

        // The later index is filled first so the earlier index stays valid; in "A $ B $" the
        // indexes are 3 and 7, and "100" goes to 7 before the cost goes to 3.
        string newText = text.Insert(moneyIndex[1], seed.ToString());
        string newText2 = newText.Insert(moneyIndex[0], cost.ToString());

        tooltip.SetTooltipText(newText2);
    }

    private List<int> GetIndexes(string text)
    {
        var dollarSignIndexes = new List<int>();
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == DOLLAR)
            {
                // i + 1 places each insertion after the sign rather than before it.
                dollarSignIndexes.Add(i + 1);
            }
        }
        return dollarSignIndexes;
    }
}
