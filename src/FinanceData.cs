/*
 * Saved finance report: one stored float per income or expense category plus revenue, expense and
 * net totals. Each field matches a running counterpart in MoneyData by name.
 */
using System;

[Serializable]
public class FinanceData {

    public float storedDistSales;
    public float storedTavernSales;
    public float storedPropertySales;
    public float storedOtherIncome;
    public float storedTotalRev;
    public float storedChateauMaint;
    public float storedVineMaint;
    public float storedLakeMaint;
    public float storedForestMaint;
    public float storedOfficeUpkeep;
    public float storedWinemakersWorkshop;
    public float storedResearchExpenses;
    public float storedWorkerActions;
    public float storedLandPurchases;
    public float storedHarvestExpenses;
    public float storedConstructionExpenses;
    public float storedVinePurchases;
    public float storedStorageExpenses;
    public float storedOtherExpenses;
    public float storedTotalExpenses;
    public float storedNetIncome;
}
