/*
 * Singleton ledger for the player's money. It holds the balance, the yearly totals for each income
 * and expense category, the quarterly totals and the graph history. Each PayFor method adds to its
 * category and then goes through PayForItem, which lowers the balance, adds to quarterlyExpenses
 * and redraws the text. On every TimeController month change it snapshots graph data and then
 * charges maintenance. SetUIBalance is the single point that raises OnBalanceChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One graph point, keyed by month and year. It is marked Serializable so the list of points can be
/// stored in save data.
/// </summary>
[System.Serializable]
public struct GraphInfo
{
    public Months month;
    public int year;
    public float income;
    public float expenses;

    public GraphInfo(Months month, int year, float income, float expenses)
    {
        this.month = month;
        this.year = year;
        this.income = income;
        this.expenses = expenses;
    }
}

public class Money : MonoBehaviour {

    /// <summary>
    /// The first Money to run Awake claims this field. Any later instance still runs but cannot be
    /// reached through it.
    /// </summary>
    public static Money instance;

    public delegate void BalanceChanged(float balance);
    public static event BalanceChanged OnBalanceChanged;

    public delegate void GraphInfoChanged(List<GraphInfo> graphInfo);
    public static event GraphInfoChanged OnGraphInfoChanged;

    /// <summary>
    /// Starting funds, restored by Reset.
    /// </summary>
    const float INITIAL_BALANCE = 30000.0f;

    // Maintenance and Prices
    public const float CABERNET_INITIAL = 5000.0f;
    public const float CHARDONNAY_INITIAL = 10000.0f;
    public const float MERLOT_INITIAL = 15000.0f;
    public const float SAUVIGNON_INITIAL = 15000.0f;
    public const float SYRAH_INITIAL = 25000.0f;
    public const float PINOT_INITIAL = 50000.0f;

    public const float CABERNET_MAINTENANCE = 100.0f;
    public const float CHARDONNAY_MAINTENANCE = 150.0f;
    public const float MERLOT_MAINTENANCE = 400.0f;
    public const float SAUVIGNON_MAINTENANCE = 400.0f;
    public const float SYRAH_MAINTENANCE = 500.0f;
    public const float PINOT_MAINTENANCE = 1500.0f;

         // Building and upgrade costs
    public const float LEVEL_1_CHATEAU_MAINTENANCE = 200.0f;
    public const float LEVEL_2_CHATEAU_MAINTENANCE = 500.0f;
    public const float LEVEL_3_CHATEAU_MAINTENANCE = 1000.0f;
    const float CELLAR_UPGRADE = 45000.0f;

    // WorkersOffice
    public const float WORKERS_OFFICE_INITIAL = 15000.0f;
    public const float WORKERS_OFFICE_MAINTENANCE = 500.0f;

    // Climate Skills
    const float CLIMATE_CONTROL = 25000.0f;
    const float CLIMATE_CONTROL_MAINTENANCE = 0.5f;

    [HideInInspector]
    public float currentBalance;

    [HideInInspector]
    public float quarterlyIncome = 0f;
    [HideInInspector]
    public float quarterlyExpenses = 0f;

    [HideInInspector]
    public float lifetimeRev = 0f;

    private Text balanceText;

    [HideInInspector]
    public CultureInfo culture;

    // Income

    [HideInInspector]
    public float distSales = 0f;
    [HideInInspector]
    public float tavernSales = 0f;

    [HideInInspector]
    public float propertySales = 0f;
    [HideInInspector]
    public float otherIncome = 0f;

    // Maintenance
    [HideInInspector]
    public float chateauMaint = 0f;
    [HideInInspector]
    public float vineMaint = 0f;
    [HideInInspector]
    public float lakeMaint = 0f;
    [HideInInspector]
    public float forestMaint = 0f;
    [HideInInspector]
    public float officeUpkeep = 0f;
    [HideInInspector]
    public float winemakersWorkshop = 0f;
    [HideInInspector]
    public float researchExpenses = 0f;
    [HideInInspector]
    public float workerActions = 0f;
    [HideInInspector]
    public float landPurchases;
    [HideInInspector]
    public float harvestExpenses = 0f;
    [HideInInspector]
    public float constructionExpenses = 0f;
    [HideInInspector]
    public float vinePurchases = 0f;
    [HideInInspector]
    public float storageExpenses = 0f;
    [HideInInspector]
    public float otherExpenses = 0f;

    /// <summary>
    /// Grows by one entry per quarter month and is not cleared by YearReset or Reset.
    /// </summary>
    [HideInInspector]
    public List<GraphInfo> graphInfo = new List<GraphInfo>();

    /// <summary>
    /// Zeros only the category totals. The balance, lifetimeRev, the quarterly totals and graphInfo
    /// are kept.
    /// </summary>
    public void YearReset()
    {
        // Reset all values to 0
        // Income 
        distSales = 0f;
        tavernSales = 0f;
        propertySales = 0f;
        otherIncome = 0f;

        // Maintenance
        chateauMaint = 0f;
        vineMaint = 0f;
        lakeMaint = 0f;
        forestMaint = 0f;
        officeUpkeep = 0f;
        winemakersWorkshop = 0f;
        researchExpenses = 0f;
        workerActions = 0f;
        landPurchases = 0f;
        harvestExpenses = 0f;
        constructionExpenses = 0f;
        vinePurchases = 0f;
        storageExpenses = 0f;
        otherExpenses = 0f;
    }

    public float GetTotalRevenue()
    {
        return distSales + tavernSales + propertySales + otherIncome;
    }

    public float GetTotalExpenses()
    {
        // Sums all fourteen expense categories. This must stay in step with YearReset and
        // MoneySaver whenever a category is added.
        return chateauMaint + vineMaint + lakeMaint + forestMaint 
            + officeUpkeep + winemakersWorkshop + researchExpenses 
            + workerActions + landPurchases + harvestExpenses 
            + constructionExpenses + vinePurchases + storageExpenses + otherExpenses;
    }

    public float GetNetIncome()
    {
        // For example, revenue of 1000 and expenses of 1500 give -500.
        return GetTotalRevenue() - GetTotalExpenses();
    }

    private void Awake()
    {
        if(instance == null) 
        { 
            instance = this; 
        }
        
        balanceText = this.GetComponent<Text>();
        // A fixed en-US culture makes currency strings use the dollar format whatever the
        // machine's locale is.
        culture = new CultureInfo("en-US");
        // Reset calls SetUIBalance, which writes to balanceText, so the Text component must be
        // fetched first.
        Reset();
    }

    public void Reset()
    {
        YearReset();
        lifetimeRev = 0f;
        currentBalance = INITIAL_BALANCE;
        SetUIBalance();
    }

    private void OnEnable()
    {
        // Multicast handlers run in the order they were added, so a quarter's graph point is
        // recorded before that month's maintenance is charged.
        TimeController.OnMonthChanged += SaveGraphBalance;
        TimeController.OnMonthChanged += PayMonthlyMaintenance;
    }

    private void OnDisable()
    {
        // Unsubscribing stops the static event from holding this component and calling it after it
        // is disabled.
        TimeController.OnMonthChanged -= SaveGraphBalance;
        TimeController.OnMonthChanged -= PayMonthlyMaintenance;
    }

    private void SaveGraphBalance(Months month)
    {
        if (IsSavingMonth(month))
        {
            // Records the running quarterly totals at this moment. Neither total is reset here.
            var newGraphInfo = new GraphInfo(month, TimeController.instance.currentYear, quarterlyIncome, quarterlyExpenses);
            graphInfo.Add(newGraphInfo);

            if (OnGraphInfoChanged != null)
                OnGraphInfoChanged(graphInfo);
        }
    }

    private bool IsSavingMonth(Months month)
    {
        // Four months match, which gives four graph points per year.
        return month == Months.JAN || month == Months.APR || month == Months.JUL || month == Months.OCT;
    }

    
    private void PayMonthlyMaintenance(Months month)
    {
        var ownedTiles = TileManager.instance.ownedTiles;
        // Chateau upkeep
        var chateauMaint = GetChateauMaintenanceCost(ownedTiles.Count);
        this.chateauMaint += chateauMaint;
        this.currentBalance -= chateauMaint;
        this.quarterlyExpenses += chateauMaint;

        foreach (var ownedTile in ownedTiles)
        {
            var monthMaint = ownedTile.GetMonthsMaintenanceCost();
            var tileType = ownedTile.tileType;
            // Tiles with a cost of zero or less are skipped. Each category check is independent,
            // and a tile that matches none of them still lowers the balance and the quarterly
            // expenses.
            if (monthMaint > 0)
            {
                if (ownedTile is PlantingTiles)
                {
                    this.vineMaint += monthMaint;
                }
                if (tileType == TileTypes.Lake)
                {
                    this.lakeMaint += monthMaint;
                }
                if (tileType == TileTypes.Forest)
                {
                    this.forestMaint += monthMaint;
                }

                currentBalance -= monthMaint;
                this.quarterlyExpenses += monthMaint;
            }
        }

        SetUIBalance();
    }

    float GetChateauMaintenanceCost(int numTiles)
    {
        var chateauLevel = GameManager.instance.currentChateauLevel;
        var chateauMaintenance = 0.0f;
        switch (chateauLevel)
        {
            case 1:
                chateauMaintenance = LEVEL_1_CHATEAU_MAINTENANCE;
                break;
            case 2:
                chateauMaintenance = LEVEL_2_CHATEAU_MAINTENANCE;
                break;
            case 3:
                chateauMaintenance = LEVEL_3_CHATEAU_MAINTENANCE;
                break;
            // An unknown level leaves the rate at 0, so no chateau upkeep is charged that month.
            default:
                print("unrecognised chateau level: " + chateauLevel);
                break;
        }

        return chateauMaintenance * numTiles;
    }

    public void SetUIBalance()
    {
        // The sign is taken off and added back by hand so the result always has a leading minus,
        // whatever the culture's negative pattern. For example, -1234.5 becomes "-$1,234.50".
        float unsignedBalance = Mathf.Abs(currentBalance);

        // Format balance in Currency and handle negative signs
        string isNegative = this.currentBalance < 0? "-": string.Empty;        
        balanceText.text = isNegative + unsignedBalance.ToString("C", culture);
        
        // Make balance red if it is negative
        balanceText.color = this.currentBalance >= 0 ? Color.black : Color.red; 

        if (OnBalanceChanged != null)
            OnBalanceChanged(this.currentBalance);
    }

    public float GetLifetimeRev()
    {
        return this.lifetimeRev;
    }

    public string GetLifetimeRevStr()
    {
        return this.lifetimeRev.ToString("C", Money.instance.culture);
    }

    public bool CanAfford(float cost)
    {
        var result = false;

        // Strictly positive: with a balance of 500, a cost of 500 returns false.
        if (this.currentBalance - cost > 0)
        {
            result = true;
        }

        return result;
    }

    // Expenses are added to the financial report when they are paid
    public void PayForWorkersAction(float cost)
    {
        this.workerActions += cost;
        PayForItem(cost);
    }

    public void PayForConstruction(float cost)
    {
        constructionExpenses += cost; 
        PayForItem(cost);
    }

    public void PayForVinePurchase(float cost)
    {
        this.vinePurchases += cost;
        PayForItem(cost);
    }

    public void PayForLand(float cost)
    {
        this.landPurchases += cost;
        PayForItem(cost);
    }

    public void PayForStorage(float cost)
    {
        this.storageExpenses += cost;
        PayForItem(cost);
    }

    public void PayForResearch(float cost)
    {
        researchExpenses += cost;
        PayForItem(cost);
    }

    public void PayForHarvest(float cost)
    {
        harvestExpenses += cost;
        PayForItem(cost);
    }

    // Update balance and expenses
    private void PayForItem(float cost)
    {
        currentBalance -= cost;
        quarterlyExpenses += cost;
        SetUIBalance();
    }

    /// <summary>
    /// All income passed here is counted as distSales and added to lifetimeRev. The other income
    /// categories are not touched.
    /// </summary>
    public void AddToBalance(float amount)
    {
        currentBalance += amount;
        distSales += amount;
        lifetimeRev += amount;
        SetUIBalance();
    }
}
