using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The yearly financial report opened from the chateau menu. At each year change it stores the
/// year's totals from Money, clears Money's yearly totals for the new year and shows the stored
/// figures, so the report always covers the last full year. FinancialSaver on the same GameObject
/// saves the stored figures.
/// </summary>
public class FinancialReport : AbstractMenu
{
    private const string PERCENT = "%";

    // Income
    [SerializeField] private Text distSales;
    [SerializeField] private Text tavernSales;
    [SerializeField] private Text propertySales;
    [SerializeField] private Text otherIncome;
    [SerializeField] private Text totalRev;

    // Expenses
    [SerializeField] private Text chateauMaint;
    [SerializeField] private Text vineMaint;
    [SerializeField] private Text lakeMaint;
    [SerializeField] private Text forestMaint;
    [SerializeField] private Text officeUpkeep;
    [SerializeField] private Text winemakersWorkshop;
    [SerializeField] private Text researchExpenses;
    [SerializeField] private Text workerActions;
    [SerializeField] private Text landPurchases;
    [SerializeField] private Text harvestExpenses;
    [SerializeField] private Text constructionExpenses;
    [SerializeField] private Text vinePurchases;
    [SerializeField] private Text storageExpenses;
    [SerializeField] private Text otherExpenses;
    [SerializeField] private Text totalExpenses;

    [SerializeField] private Text netIncome;
    [SerializeField] private Text reportYear;

    [HideInInspector] public float storedDistSales;
    [HideInInspector] public float storedTavernSales;
    [HideInInspector] public float storedPropertySales;
    [HideInInspector] public float storedOtherIncome;
    [HideInInspector] public float storedTotalRev;
    [HideInInspector] public float storedChateauMaint;
    [HideInInspector] public float storedVineMaint;
    [HideInInspector] public float storedLakeMaint;
    [HideInInspector] public float storedForestMaint;
    [HideInInspector] public float storedOfficeUpkeep;
    [HideInInspector] public float storedWinemakersWorkshop;
    [HideInInspector] public float storedResearchExpenses;
    [HideInInspector] public float storedWorkerActions;
    [HideInInspector] public float storedLandPurchases;
    [HideInInspector] public float storedHarvestExpenses;
    [HideInInspector] public float storedConstructionExpenses;
    [HideInInspector] public float storedVinePurchases;
    [HideInInspector] public float storedStorageExpenses;
    [HideInInspector] public float storedOtherExpenses;
    [HideInInspector] public float storedTotalExpenses;
    [HideInInspector] public float storedNetIncome;

    private void Awake()
    {
        vertSlider = GetComponent<UpDownSlider>();
        TimeController.OnYearChanged += StoreYearValues;
    }

    private void OnDestroy()
    {
        TimeController.OnYearChanged -= StoreYearValues;
    }

    /// <summary>
    /// Runs each year change: the ending year's totals are kept, then Money starts the new year
    /// from zero.
    /// </summary>
    private void StoreYearValues(int year)
    {
        Money money = Money.instance;

        storedDistSales = money.distSales;
        storedTavernSales = money.tavernSales;
        storedPropertySales = money.propertySales;
        storedOtherIncome = money.otherIncome;
        storedTotalRev = money.GetTotalRevenue();

        storedChateauMaint = money.chateauMaint;
        storedVineMaint = money.vineMaint;
        storedLakeMaint = money.lakeMaint;
        storedForestMaint = money.forestMaint;
        storedOfficeUpkeep = money.officeUpkeep;
        storedWinemakersWorkshop = money.winemakersWorkshop;
        storedResearchExpenses = money.researchExpenses;
        storedWorkerActions = money.workerActions;
        storedLandPurchases = money.landPurchases;
        storedHarvestExpenses = money.harvestExpenses;
        storedConstructionExpenses = money.constructionExpenses;
        storedVinePurchases = money.vinePurchases;
        storedStorageExpenses = money.storageExpenses;
        storedOtherExpenses = money.otherExpenses;
        storedTotalExpenses = money.GetTotalExpenses();

        storedNetIncome = money.GetNetIncome();

        money.YearReset();

        SetValues(year);
    }

    /// <summary>
    /// Opens over the chateau menu, which stays open, so closing keeps the pause.
    /// </summary>
    public void OpenReport()
    {
        gameObject.SetActive(true);
        SetValues(TimeController.instance.currentYear);
        vertSlider.SlideUp();
        isOpen = true;
    }

    public void CloseReport()
    {
        SFXManager.instance.PlayGameButton();
        vertSlider.SlideDownKeepPause();
        isOpen = false;
    }

    /// <summary>
    /// Shows the stored figures. They belong to the year before the given current year, e.g.
    /// during 2021 the report shows 2020.
    /// </summary>
    public void SetValues(int year)
    {
        reportYear.text = Localisation.instance.GetText("FinancialReportYear")
            .Replace(PERCENT, (year - 1).ToString());

        distSales.text = GetMoneyText(storedDistSales);
        tavernSales.text = GetMoneyText(storedTavernSales);
        propertySales.text = GetMoneyText(storedPropertySales);
        otherIncome.text = GetMoneyText(storedOtherIncome);
        totalRev.text = GetMoneyText(storedTotalRev);

        chateauMaint.text = GetMoneyText(storedChateauMaint);
        vineMaint.text = GetMoneyText(storedVineMaint);
        lakeMaint.text = GetMoneyText(storedLakeMaint);
        forestMaint.text = GetMoneyText(storedForestMaint);
        officeUpkeep.text = GetMoneyText(storedOfficeUpkeep);
        winemakersWorkshop.text = GetMoneyText(storedWinemakersWorkshop);
        researchExpenses.text = GetMoneyText(storedResearchExpenses);
        workerActions.text = GetMoneyText(storedWorkerActions);
        landPurchases.text = GetMoneyText(storedLandPurchases);
        harvestExpenses.text = GetMoneyText(storedHarvestExpenses);
        constructionExpenses.text = GetMoneyText(storedConstructionExpenses);
        vinePurchases.text = GetMoneyText(storedVinePurchases);
        storageExpenses.text = GetMoneyText(storedStorageExpenses);
        otherExpenses.text = GetMoneyText(storedOtherExpenses);
        totalExpenses.text = GetMoneyText(storedTotalExpenses);

        netIncome.text = GetMoneyText(storedNetIncome);
        // A loss shows in red, as the balance does.
        netIncome.color = storedNetIncome < 0 ? Color.red : Color.black;
    }

    /// <summary>
    /// Currency in Money's fixed culture, with the sign written by hand as Money does, e.g.
    /// -1500 gives "-$1,500.00".
    /// </summary>
    private string GetMoneyText(float amount)
    {
        string sign = amount < 0 ? "-" : string.Empty;
        return sign + Mathf.Abs(amount).ToString("C", Money.instance.culture);
    }
}
