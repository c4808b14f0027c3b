using System;
using System.Collections.Generic;

/// <summary>
/// One harvest of one grape type, from the crush to the last bottle sold. It keeps its taste
/// (characteristics) beside the taste the critics look for (perfectCharacteristics), the flavours
/// its barrel gives, its stock in barrels or bottles, and the flaws its grapes were harvested with.
/// Made only by PlantedVarietal.CreateWine; the cellar ages it once a month.
/// </summary>
[Serializable]
public class Wine
{
    /// <summary>
    /// A standard 225-litre barrel fills 300 bottles of 75 cl.
    /// </summary>
    private const int BOTTLES_PER_BARREL = 300;
    private const int MAX_RIPENESS = 10;
    /// <summary>
    /// Grape skins give red wines more tannin than white ones before any crushing.
    /// </summary>
    private const int PURPLE_SKIN_TANNINS = 2;
    private const int GREEN_SKIN_TANNINS = 1;
    /// <summary>
    /// Months in a barrel per tannin point the wood adds; steel adds none.
    /// </summary>
    private const int FRENCH_OAK_TANNIN_MONTHS = 6;
    private const int WHITE_OAK_TANNIN_MONTHS = 3;
    /// <summary>
    /// In the bottle, tannins soften by one point a year but never below one.
    /// </summary>
    private const int BOTTLE_SOFTENING_MONTHS = 12;
    private const int MIN_SOFTENED_TANNINS = 1;
    /// <summary>
    /// A bottled wine's price grows each month by 0.2% per review star, e.g. 1% for five stars;
    /// a wine with no stars keeps its price.
    /// </summary>
    private const float PRICE_RISE_PER_STAR = 0.002f;

    public GrapeTypes grapeType;
    public string wineName = string.Empty;
    public Characteristics characteristics;
    public Characteristics perfectCharacteristics;
    public List<FlavourTypes> flavours = new List<FlavourTypes>();
    public BarrelTypes barrelType;
    public BottleTypes bottleType;
    public LidTypes lidType;
    public Months harvestMonth;
    public int harvestYear;
    public int numBottles;
    public int numMonthsSinceStorage;
    public float numStars;
    public float price;

    public bool isBarreled;
    public bool isBottled;
    public bool haveSold;

    public bool isPurple;
    public bool isScrewcap;
    public bool isVintage;
    public bool isOverexposed;
    public bool hasFungalRot;
    public bool canTastePesticide;

    private int barrelCount;
    private int monthsInBarrel;
    private int monthsInBottle;

    /// <summary>
    /// Setting the barrels also sets the bottles they will fill, e.g. 3 barrels give 900 bottles,
    /// so a wine stored to a limit is bottled from the barrels it kept.
    /// </summary>
    public int numBarrels
    {
        get
        {
            return barrelCount;
        }
        set
        {
            barrelCount = value;
            numBottles = value * BOTTLES_PER_BARREL;
        }
    }

    /// <summary>
    /// The juice as picked: riper grapes are sweeter and less acidic, e.g. ripeness 7 gives
    /// acidity 3 and sweetness 7; tannins come from the skins (2 purple, 1 green) and body is the
    /// rounded average of the three.
    /// </summary>
    public Wine(GrapeTypes grapeType, int ripeness, int numBarrels, Months harvestMonth, int harvestYear)
    {
        this.grapeType = grapeType;
        this.numBarrels = numBarrels;
        this.harvestMonth = harvestMonth;
        this.harvestYear = harvestYear;

        // Only Chardonnay and Sauvignon are green grapes, as on the planting tiles.
        isPurple = grapeType != GrapeTypes.Chardonnay && grapeType != GrapeTypes.Sauvignon;

        int skinTannins = isPurple ? PURPLE_SKIN_TANNINS : GREEN_SKIN_TANNINS;
        characteristics = new Characteristics(MAX_RIPENESS - ripeness, ripeness, skinTannins, 0);
        characteristics.UpdateAndClamp();

        perfectCharacteristics = GetPerfectCharacteristics(grapeType);
    }

    /// <summary>
    /// What crushing (tannins), fermenting (sweetness, negative) and pressing (acidity) add; body
    /// is worked out again from the other three and all four stay in 0..10.
    /// </summary>
    public void UpdateCharacteristics(int addAcidity, int addSweetness, int addTannins, int addBody)
    {
        characteristics.UpdateAll(addAcidity, addSweetness, addTannins, addBody);
    }

    /// <summary>
    /// Choosing a barrel puts the wine into barrels.
    /// </summary>
    public void SetBarrelType(BarrelTypes barrelType)
    {
        this.barrelType = barrelType;
        isBarreled = true;
    }

    /// <summary>
    /// One more month in the cellar, counted also as a month in the barrel or in the bottle,
    /// whichever holds the wine now.
    /// </summary>
    public void UpdateMonthsSinceStorage()
    {
        numMonthsSinceStorage++;

        if (isBottled)
        {
            monthsInBottle++;
        }
        else if (isBarreled)
        {
            monthsInBarrel++;
        }
    }

    /// <summary>
    /// Oak gives the wine tannin while it is in the barrel: one point every 6 months in French oak,
    /// every 3 months in white oak, none in a steel vat.
    /// </summary>
    public void UpdateAgingCharacteristics()
    {
        if (!IsInBarrel())
        {
            return;
        }

        int tanninMonths = GetTanninMonths();
        if (tanninMonths > 0 && monthsInBarrel > 0 && monthsInBarrel % tanninMonths == 0)
        {
            characteristics.UpdateAll(0, 0, 1, 0);
        }
    }

    /// <summary>
    /// Each barrel gives its flavours once the wine has spent long enough in it: French oak Smoky at
    /// 6 months and Earthy at 12, steel Floral at 6, white oak Vanilla at 3 and Buttery at 9.
    /// Nothing develops once the wine is bottled.
    /// </summary>
    public void DevelopFlavours()
    {
        if (!IsInBarrel())
        {
            return;
        }

        switch (barrelType)
        {
            case BarrelTypes.French:
                AddFlavourAfter(6, FlavourTypes.Smoky);
                AddFlavourAfter(12, FlavourTypes.Earthy);
                break;
            case BarrelTypes.Steel:
                AddFlavourAfter(6, FlavourTypes.Floral);
                break;
            case BarrelTypes.White:
                AddFlavourAfter(3, FlavourTypes.Vanilla);
                AddFlavourAfter(9, FlavourTypes.Buttery);
                break;
        }
    }

    /// <summary>
    /// In the bottle the tannins soften by one point after each full year, down to 1.
    /// </summary>
    public void UpdateBottledCharacteristics()
    {
        if (!isBottled)
        {
            return;
        }

        if (monthsInBottle > 0 && monthsInBottle % BOTTLE_SOFTENING_MONTHS == 0 &&
            characteristics.tannins > MIN_SOFTENED_TANNINS)
        {
            characteristics.UpdateAll(0, 0, -1, 0);
        }
    }

    /// <summary>
    /// Bottled wine gains value with age in proportion to its stars, e.g. 40 at 5 stars becomes
    /// 40.4. A wine not yet priced by the critics stays at 0.
    /// </summary>
    public void UpdatePrice()
    {
        if (isBottled)
        {
            price *= 1f + numStars * PRICE_RISE_PER_STAR;
        }
    }

    private bool IsInBarrel()
    {
        return isBarreled && !isBottled;
    }

    private int GetTanninMonths()
    {
        switch (barrelType)
        {
            case BarrelTypes.French:
                return FRENCH_OAK_TANNIN_MONTHS;
            case BarrelTypes.White:
                return WHITE_OAK_TANNIN_MONTHS;
            default:
                return 0;
        }
    }

    private void AddFlavourAfter(int months, FlavourTypes flavour)
    {
        if (monthsInBarrel >= months && !flavours.Contains(flavour))
        {
            flavours.Add(flavour);
        }
    }

    /// <summary>
    /// The taste the critics look for in each grape (acidity, sweetness, tannins; body is their
    /// rounded average): bold reds high in tannin, whites fresh and low in tannin.
    /// </summary>
    private static Characteristics GetPerfectCharacteristics(GrapeTypes grapeType)
    {
        Characteristics perfect;
        switch (grapeType)
        {
            case GrapeTypes.Chardonnay:
                perfect = new Characteristics(6, 4, 2, 0);
                break;
            case GrapeTypes.Sauvignon:
                perfect = new Characteristics(8, 3, 1, 0);
                break;
            case GrapeTypes.Merlot:
                perfect = new Characteristics(5, 3, 6, 0);
                break;
            case GrapeTypes.Syrah:
                perfect = new Characteristics(5, 2, 8, 0);
                break;
            case GrapeTypes.Pinot:
                perfect = new Characteristics(7, 2, 3, 0);
                break;
            case GrapeTypes.Cabernet:
            default:
                perfect = new Characteristics(6, 2, 7, 0);
                break;
        }
        perfect.UpdateAndClamp();
        return perfect;
    }
}
