/*
 * Fills the popup shown for a planted tile. The tile, grape and foliage labels come from
 * localisation ids built from enum names, and the vine age is shown as a plain number.
 * SetCanvasInfo sets the name and vine lines and then shows the popup. SetNegativeAttributes
 * separately switches each of five problem tooltips on or off. The fruit-fly and phylloxera
 * tooltips take their localized text, strip every digit from it and insert a live figure where the
 * percent sign sits.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class PostPlantInfo : AbstractWorldPopupInfo
{   
    /// <summary>
    /// Suffix appended to the FoliageStages name to form the foliage text id, so a stage's text is
    /// looked up under its enum name followed by "Foliage".
    /// </summary>
    private const string FOLIAGE = "Foliage";

    [SerializeField] private SetTranslatedText grapeName;
    [SerializeField] private Text age;
    [SerializeField] private DynamicTooltip overexposedTooltip;
    [SerializeField] private DynamicTooltip fruitflyTooltip;
    [SerializeField] private DynamicTooltip phylloxeraTooltip;
    [SerializeField] private DynamicTooltip fungalTooltip;
    [SerializeField] private DynamicTooltip canTastePesticideTooltip;
    [SerializeField] private SetTranslatedText foliageText;

    /// <summary>
    /// Holds the grape type from the last SetCanvasInfo call; SetNegativeAttributes takes its own
    /// grape type argument and does not read this field.
    /// </summary>
    [HideInInspector] public GrapeTypes grapeType;

    public Button cancelButton;

    private void SetGrapeNameText(GrapeTypes grapeType)
    {
        // The localisation id is the enum name followed by the inherited NAME_ID suffix.
        grapeName.id = grapeType.ToString() + NAME_ID;
        grapeName.DynamicSetText(true);
    }

    private void SetAgeText(int vineAge)
    {
        age.text = vineAge.ToString();
    }

    public void SetCanvasInfo(TileTypes tileType, GrapeTypes gType, int vineAge, FoliageStages currentStage)
    {
        grapeType = gType;
        SetTileNameText(tileType);
        SetGrapeNameText(gType);
        SetVineText(currentStage, vineAge);
        // The popup is activated last, after every label has been set.
        this.gameObject.SetActive(true);
    }

    public void SetVineText( FoliageStages currentStage, int vineAge)
    {
        foliageText.id = currentStage.ToString() + FOLIAGE;
        foliageText.DynamicSetText(false);
        SetAgeText(vineAge);
    }

    /// <summary>
    /// Each setter hides its tooltip first and shows it again only when its flag is true, so a
    /// popup reused for another tile never keeps an earlier tile's warnings. phyllPercentChance is
    /// inserted exactly as passed, while the fruit-fly figure is computed here from the grape type.
    /// </summary>
    public void SetNegativeAttributes(GrapeTypes grapeType, bool isFungal, bool isOverexposed, bool hasFlies, bool hasPhyll, string phyllPercentChance, bool canTastePesticide)
    {
        SetFungalAttributeText(isFungal);
        SetOverexposedAttributeText(isOverexposed);
        SetFruitFliesAttributeText(grapeType, hasFlies);
        SetPhylloxeraAttributeText(hasPhyll, phyllPercentChance);
        SetTastePesticideAttributeText(canTastePesticide);
    }

    private void SetFungalAttributeText(bool isFungal)
    {
        fungalTooltip.gameObject.SetActive(false);
        
        if (isFungal)
        {
            string tooltipId = "FungalRotTT";
            string text = Localisation.instance.GetText(tooltipId);
            
            fungalTooltip.gameObject.SetActive(true);
            fungalTooltip.SetTooltipText(text);
        }
    }

    private void SetOverexposedAttributeText(bool isOverexposed)
    {
        overexposedTooltip.gameObject.SetActive(false);
        
        if (isOverexposed)
        {
            string tooltipId = "OverexposedTT";
            string text = Localisation.instance.GetText(tooltipId);
            
            overexposedTooltip.gameObject.SetActive(true);
            overexposedTooltip.SetTooltipText(text);
        }
    }

    private void SetFruitFliesAttributeText(GrapeTypes grapeType, bool hasFlies)
    {
        fruitflyTooltip.gameObject.SetActive(false);
        
        if (hasFlies)
        {
            string tooltipId = "FlyInfestedTT";
            
            string text = GetFruitFlyText(grapeType, tooltipId);
            
            fruitflyTooltip.gameObject.SetActive(true);
            fruitflyTooltip.SetTooltipText(text);
        }
    }

    private string GetFruitFlyText(GrapeTypes grapeType, string flyTooltipId)
    {
        // The yield amount is treated as a fraction: 0.25 times 100, formatted with "F0", gives
        // "25", rounded to no decimals.
        string tooltipReplace = (GameManager.instance.GetFruitflyYieldAmount(grapeType)*100).ToString("F0");

        string textOld = Localisation.instance.GetText(flyTooltipId);
        // Every digit anywhere in the localized text is removed, not just the percentage, so
        // "Yield falls 20%" becomes "Yield falls %".
        string textNoNumbers = Regex.Replace(textOld, @"[0-9]", string.Empty);

        int position = GetPercentPosition(textNoNumbers);
        // Inserting at the percent sign's index puts the number just before it, so "Yield falls %"
        // with "25" gives "Yield falls 25%". The localized text must contain a "%", since IndexOf
        // then returns -1 and Insert throws.
        string newText = textNoNumbers.Insert(position, tooltipReplace);

        return newText;
    }

    private int GetPercentPosition(string text)
    {   
        // Finds only the first "%", or returns -1 when there is none.
        return text.IndexOf("%");
    }

    private void SetPhylloxeraAttributeText(bool hasPhyll, string percentChance)
    {
        phylloxeraTooltip.gameObject.SetActive(false);

        if (hasPhyll)
        {
            string tooltipId = "PhylloxeraTT";
            
            string text = GetPhylloxeraText(percentChance, tooltipId);
            
            phylloxeraTooltip.gameObject.SetActive(true);
            phylloxeraTooltip.SetTooltipText(text);
        }
    }

    private void SetTastePesticideAttributeText(bool canTastePesticide)
    {
        canTastePesticideTooltip.gameObject.SetActive(false);

        if (canTastePesticide)
        {
            string tooltipId = "CanTastePesticideTT";

            canTastePesticideTooltip.gameObject.SetActive(true);

            string text = Localisation.instance.GetText(tooltipId);

            canTastePesticideTooltip.SetTooltipText(text);
        }
    }

    private string GetPhylloxeraText(string percentChance, string phyllTooltipId)
    {
        string textOld = Localisation.instance.GetText(phyllTooltipId);
        string textNoNumbers = Regex.Replace(textOld, @"[0-9]", string.Empty);

        int position = GetPercentPosition(textNoNumbers);
        // Same strip-and-insert as the fruit-fly text, but the inserted string arrives already
        // formatted from the caller.
        string newText = textNoNumbers.Insert(position, percentChance);

        return newText;
    }
}
