/*
 * Saved money state: the current balance, quarterly and lifetime totals, and running values for
 * each income and expense category, named like the stored figures in FinanceData.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class MoneyData {

    public float currentBalance;
    public float quarterlyIncome;
    public float quarterlyExpenses;
    public float lifetimeRev;
    public float runningDistSales;
    public float runningTavernSales;
    public float runningPropertySales;
    public float runningOtherIncome;
    public float runningTotalRev;
    public float runningChateauMaint;
    public float runningVineMaint;
    public float runningLakeMaint;
    public float runningForestMaint;
    public float runningOfficeUpkeep;
    public float runningWinemakersWorkshop;
    public float runningResearchExpenses;
    public float runningWorkerActions;
    public float runningLandPurchases;
    public float runningHarvestExpenses;
    public float runningConstructionExpenses;
    public float runningVinePurchases;
    public float runningStorageExpenses;
    public float runningOtherExpenses;
    public float runningTotalExpenses;
    public float runningNetIncome;
    /// <summary>
    /// Starts as its own empty list for each instance.
    /// </summary>
    public List<GraphInfo> graphInfo = new List<GraphInfo>();

}
