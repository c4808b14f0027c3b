using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One distributor's row in the wine market menu. A sale takes the bottles out of the wine at
/// once, then the distributor sells them month by month and pays for each month's bottles at the
/// wine's price.
/// </summary>
public class DistributorEntry : MonoBehaviour
{
    private const string PERCENT = "%";
    private const string POUND = "£";

    public DistributorData distributorData;

    public InputField quantityInput;
    [SerializeField] Text sellingText;
    [SerializeField] GameObject ratingParent;
    [SerializeField] Color ratingOnColour = new Color(1f, 0.75f, 0f);
    [SerializeField] Color ratingOffColour = new Color(0.6f, 0.6f, 0.6f);

    /// <summary>
    /// The quantity typed in for the wine on offer, already limited to its bottles.
    /// </summary>
    [HideInInspector] public int currentQuantity;
    [HideInInspector] public bool soldOverTenPercent;

    // Sale state, saved through DistributorSaveData.
    [HideInInspector] public bool sellingTo;
    /// <summary>
    /// Bottles of the sale still to be sold; numSold + numBottlesToSell = totalNumToSell.
    /// </summary>
    [HideInInspector] public int numBottlesToSell;
    [HideInInspector] public Wine wineSelling;
    [HideInInspector] public bool isRunning;
    [HideInInspector] public int numSold;
    [HideInInspector] public int totalNumToSell;
    /// <summary>
    /// Months of the sale that have passed.
    /// </summary>
    [HideInInspector] public int monthCount;
    /// <summary>
    /// Bottles sold in each month before the last.
    /// </summary>
    [HideInInspector] public int numSellingThisMonth;
    /// <summary>
    /// Months the market gave for the sale from the wine's stars.
    /// </summary>
    [HideInInspector] public int numMonthsToSell;
    /// <summary>
    /// Bottles sold in the last month: the monthly amount plus what the division left over.
    /// </summary>
    [HideInInspector] public int lastOnesForSale;
    /// <summary>
    /// Months the sale actually takes; fewer than numMonthsToSell when there are fewer bottles
    /// than months, so at least one bottle sells each month.
    /// </summary>
    [HideInInspector] public int monthNumForSale;
    /// <summary>
    /// Seconds of game time left until the next monthly sale; counts down only while time runs.
    /// </summary>
    [HideInInspector] public float initialWaitTime;

    Image[] ratingImages;
    int numOutOf;
    IEnumerator countdown;

    void Awake()
    {
        DoAwake();
    }

    void DoAwake()
    {
        ratingImages = ratingParent.GetComponentsInChildren<Image>(true);
    }

    /// <summary>
    /// Runs on every open of the market, before InitEntry. A row busy with a sale stays locked.
    /// </summary>
    public void Reset()
    {
        currentQuantity = 0;
        quantityInput.text = "0";
        soldOverTenPercent = false;
        if (!isRunning)
        {
            sellingTo = false;
            numBottlesToSell = 0;
            quantityInput.interactable = true;
            sellingText.text = string.Empty;
        }
    }

    /// <summary>
    /// Sets up the row for the wine on offer: up to all its bottles can be typed in, unless the
    /// distributor is still selling an earlier wine.
    /// </summary>
    public void InitEntry(Wine wine)
    {
        numOutOf = wine.numBottles;
        if (isRunning)
        {
            quantityInput.interactable = false;
            ShowQuantityText(wineSelling);
        }
        SetRelationshipRatingColours();
    }

    /// <summary>
    /// Wired to the quantity field's end of edit, before WineMarketManager.EndedQuantityInput.
    /// Unparsable input becomes 0; the value is clamped to 0..bottles of the wine and the field
    /// rewritten so display and quantity agree.
    /// </summary>
    public void EndedQuantityInput(string numEntered)
    {
        int numFromInput = 0;
        bool parsed = int.TryParse(numEntered, out numFromInput);
        if (!parsed || numFromInput < 0)
        {
            numFromInput = 0;
            quantityInput.text = string.Empty + numFromInput;
        }
        if (numFromInput > numOutOf)
        {
            numFromInput = numOutOf;
            quantityInput.text = string.Empty + numFromInput;
        }
        currentQuantity = numFromInput;
    }

    public void ShowQuantityText(Wine wine)
    {
        sellingText.text = Localisation.instance.GetText("DistributorSelling")
            .Replace(PERCENT, numBottlesToSell.ToString())
            .Replace(POUND, wine.wineName);
    }

    /// <summary>
    /// The rating keeps within 0 to 5 (DistributorData clamps it); setColours redraws the rating
    /// at once, callers that pass false redraw it themselves.
    /// </summary>
    public void AddToRelationshipRating(int amount, bool setColours)
    {
        distributorData.RelationshipRating += amount;
        if (setColours)
        {
            SetRelationshipRatingColours();
        }
    }

    /// <summary>
    /// One image per rating point: the first RelationshipRating images are coloured on, the rest
    /// off.
    /// </summary>
    public void SetRelationshipRatingColours()
    {
        if (ratingImages == null)
        {
            DoAwake();
        }

        for (int i = 0; i < ratingImages.Length; i++)
        {
            ratingImages[i].color = i < distributorData.RelationshipRating ? ratingOnColour : ratingOffColour;
        }
    }

    /// <summary>
    /// numBottlesToSell is set by the market before this. The bottles leave the wine now; the
    /// first monthly sale comes a month later. Example: 25 bottles over 3 months sell 8, 8 and 9;
    /// 5 bottles over 24 months sell 1 a month for 5 months.
    /// </summary>
    public void StartSellWine(BottleEntry bottleEntry, Wine wine, int numMonthsSpreadOut)
    {
        wineSelling = wine;
        totalNumToSell = numBottlesToSell;
        numSold = 0;
        monthCount = 0;
        numMonthsToSell = numMonthsSpreadOut;
        monthNumForSale = Mathf.Max(1, Mathf.Min(numMonthsToSell, totalNumToSell));
        numSellingThisMonth = totalNumToSell / monthNumForSale;
        lastOnesForSale = totalNumToSell - numSellingThisMonth * (monthNumForSale - 1);
        initialWaitTime = TimeController.MONTH;
        isRunning = true;

        TakeBottlesFromWine(bottleEntry);
        StartCountdown();
    }

    /// <summary>
    /// When no bottles are left the wine's row leaves the cellar; the wine itself stays in the
    /// game's list with zero bottles.
    /// </summary>
    void TakeBottlesFromWine(BottleEntry bottleEntry)
    {
        CellarManager cellar = RootGO.instance.cellar;
        wineSelling.numBottles -= totalNumToSell;
        if (wineSelling.numBottles <= 0)
        {
            cellar.SellBottle(wineSelling);
            bottleEntry.gameObject.SetActive(false);
            Destroy(bottleEntry.gameObject);
        }
        else
        {
            bottleEntry.SetAllInfo();
            cellar.UpdateCounts();
        }
    }

    /// <summary>
    /// Called for each sold wine after a load: a running sale of that wine counts down again from
    /// the saved time left.
    /// </summary>
    public void RestartEntry(Wine wine)
    {
        if (isRunning && wineSelling == wine)
        {
            StartCountdown();
        }
    }

    void StartCountdown()
    {
        if (countdown != null)
        {
            StopCoroutine(countdown);
        }
        countdown = SellCountdown();
        StartCoroutine(countdown);
    }

    /// <summary>
    /// Scaled time, so the countdown stops while the game is paused. One month of game time is
    /// TimeController.MONTH seconds.
    /// </summary>
    IEnumerator SellCountdown()
    {
        while (isRunning)
        {
            yield return null;
            initialWaitTime -= Time.deltaTime;
            if (isRunning && initialWaitTime <= 0f)
            {
                SellMonthsBottles();
                initialWaitTime += TimeController.MONTH;
            }
        }
        countdown = null;
    }

    /// <summary>
    /// Sells this month's bottles and pays for them at the wine's current price, booked by Money
    /// as distribution sales.
    /// </summary>
    void SellMonthsBottles()
    {
        monthCount++;
        bool isLastMonth = monthCount >= monthNumForSale;
        int numToSell = isLastMonth ? lastOnesForSale : numSellingThisMonth;

        numSold += numToSell;
        numBottlesToSell -= numToSell;
        Money.instance.AddToBalance(numToSell * wineSelling.price);

        if (isLastMonth)
        {
            FinishSale();
        }
        else
        {
            ShowQuantityText(wineSelling);
        }
    }

    /// <summary>
    /// The distributor is free again and can take a new wine.
    /// </summary>
    void FinishSale()
    {
        isRunning = false;
        sellingTo = false;
        numBottlesToSell = 0;
        wineSelling = null;
        initialWaitTime = 0f;
        quantityInput.interactable = true;
        sellingText.text = string.Empty;
    }
}
