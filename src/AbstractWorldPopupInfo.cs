/*
 * Fills a map tile popup: the translated tile name from its tile type, and two tooltips shown only
 * when forest or lake tiles are counted. The forest tooltip text comes from localisation with
 * every digit stripped, then the tile yield is inserted just before its first percent sign.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class AbstractWorldPopupInfo : MonoBehaviour
{
    protected const string TOOLTIP_ID = "TT";
    protected const string NAME_ID = "Name";
    protected const string PERCENT = "%";

    [SerializeField] protected SetTranslatedText tileName;
    [SerializeField] protected DynamicTooltip fertileTooltip;
    [SerializeField] protected DynamicTooltip wellirrigatedTooltip;

    public void SetTileNameText(TileTypes tileType)
    {
        // The id is the enum name followed by "Name", so a value X gives "XName".
        tileName.id = tileType.ToString() + NAME_ID;
        tileName.DynamicSetText(true);
    }

    public void SetPositiveAttributes(int forestTileCount, float tileYield, int lakeTileCount)
    {
        SetForestAttributeText(forestTileCount, tileYield);
        SetWellIrrigatedAttributeText(lakeTileCount);
    }

    private void SetForestAttributeText(int forestTileCount, float tileYield)
    {
        // Hidden first so that a count of zero leaves it hidden.
        fertileTooltip.gameObject.SetActive(false);
        if (forestTileCount > 0)
        {
            bool isPlural = (forestTileCount > 1);
            // More than one forest tile selects the plural text.
            string id = isPlural ? "ForestPlusPluralTT" : "ForestPlusTT";
            // "F0" rounds to a whole number, so 12.6 becomes "13".
            string tileYieldString = tileYield.ToString("F0");

            string tooltipText = Localisation.instance.GetText(id);
            // Example: "+20% yield" becomes "+% yield", the percent sign sits at index 1, and a
            // yield of 35 gives "+35% yield". The text is expected to contain "%".
            string textNoNumbers = Regex.Replace(tooltipText, @"[0-9]", string.Empty);
            int index = GetPercentPosition(textNoNumbers);

            string tTText = textNoNumbers.Insert(index, tileYieldString);
            fertileTooltip.gameObject.SetActive(true);
            fertileTooltip.SetTooltipText(tTText);
        }
    }

    int GetPercentPosition(string text)
    {
        return text.IndexOf(PERCENT);
    }

    private void SetWellIrrigatedAttributeText(int lakeTileCount)
    {
        // Hidden first so that a count of zero leaves it hidden.
        wellirrigatedTooltip.gameObject.SetActive(false);
        if (lakeTileCount > 0)
        {
            string id = "WellIrrigatedTT";
            string tT = Localisation.instance.GetText(id);
            wellirrigatedTooltip.gameObject.SetActive(true);
            wellirrigatedTooltip.SetTooltipText(tT);
        }
    }
}
