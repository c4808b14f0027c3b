/*
 * Copies the stored figures of the FinancialReport on the same GameObject into the save
 * container's financeData, and copies them back on load. Each field maps one to one by name in
 * both directions. Any new report field must be added to both methods, or it will be lost on save
 * or left stale on load. After a load, the report is handed the saved current year.
 */
using UnityEngine;
using UnityEngine.UI;
using BrariMex;

public class FinancialSaver : AbstractSerialiser
{
    private FinancialReport report;

    private void Awake()
    {
        // The report is fetched from this GameObject, so the saver must sit on the same object as
        // FinancialReport. Otherwise both methods would dereference null.
        report = GetComponent<FinancialReport>();
    }
    
    /// <summary>
    /// Totals such as storedTotalRev and storedNetIncome are copied as stored values and are not
    /// recomputed here.
    /// </summary>
    public override void OnSerialise(ref AllDataContainer allData)
    {
        // Save all the values from the economy screen
        allData.financeData.storedDistSales = report.storedDistSales;
        allData.financeData.storedTavernSales = report.storedTavernSales;
        allData.financeData.storedPropertySales = report.storedPropertySales;
        allData.financeData.storedOtherIncome = report.storedOtherIncome;
        allData.financeData.storedTotalRev = report.storedTotalRev;
        allData.financeData.storedChateauMaint = report.storedChateauMaint;
        allData.financeData.storedVineMaint = report.storedVineMaint;
        allData.financeData.storedLakeMaint = report.storedLakeMaint;
        allData.financeData.storedForestMaint = report.storedForestMaint;
        allData.financeData.storedOfficeUpkeep = report.storedOfficeUpkeep;
        allData.financeData.storedWinemakersWorkshop = report.storedWinemakersWorkshop;
        allData.financeData.storedResearchExpenses = report.storedResearchExpenses;
        allData.financeData.storedWorkerActions = report.storedWorkerActions;
        allData.financeData.storedLandPurchases = report.storedLandPurchases;
        allData.financeData.storedHarvestExpenses = report.storedHarvestExpenses;
        allData.financeData.storedConstructionExpenses = report.storedConstructionExpenses;
        allData.financeData.storedVinePurchases = report.storedVinePurchases;
        allData.financeData.storedStorageExpenses = report.storedStorageExpenses;
        allData.financeData.storedOtherExpenses = report.storedOtherExpenses;
        allData.financeData.storedTotalExpenses = report.storedTotalExpenses;
        allData.financeData.storedNetIncome = report.storedNetIncome;
    }
    
    public override void OnDeserialise(ref AllDataContainer allData)
    {
        // Load all the values from save game
        report.storedDistSales = allData.financeData.storedDistSales;
        report.storedTavernSales = allData.financeData.storedTavernSales;
        report.storedPropertySales = allData.financeData.storedPropertySales;
        report.storedOtherIncome = allData.financeData.storedOtherIncome;
        report.storedTotalRev = allData.financeData.storedTotalRev;
        report.storedChateauMaint = allData.financeData.storedChateauMaint;
        report.storedVineMaint = allData.financeData.storedVineMaint;
        report.storedLakeMaint = allData.financeData.storedLakeMaint;
        report.storedForestMaint = allData.financeData.storedForestMaint;
        report.storedOfficeUpkeep = allData.financeData.storedOfficeUpkeep;
        report.storedWinemakersWorkshop = allData.financeData.storedWinemakersWorkshop;
        report.storedResearchExpenses = allData.financeData.storedResearchExpenses;
        report.storedWorkerActions = allData.financeData.storedWorkerActions;
        report.storedLandPurchases = allData.financeData.storedLandPurchases;
        report.storedHarvestExpenses = allData.financeData.storedHarvestExpenses;
        report.storedConstructionExpenses = allData.financeData.storedConstructionExpenses;
        report.storedVinePurchases = allData.financeData.storedVinePurchases;
        report.storedStorageExpenses = allData.financeData.storedStorageExpenses;
        report.storedOtherExpenses = allData.financeData.storedOtherExpenses;
        report.storedTotalExpenses = allData.financeData.storedTotalExpenses;
        report.storedNetIncome = allData.financeData.storedNetIncome;

        // SetValues runs only after every stored field has been assigned, and it receives the year
        // taken from the saved time data rather than the live clock.
        report.SetValues(allData.timeData.currentYear);
    }
    
}
