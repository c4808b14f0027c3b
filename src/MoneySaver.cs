/*
 * Copies the Money singleton's balance, quarterly totals, lifetime revenue, graph history and
 * every category total into moneyData, and copies them back on load. Money.instance must already
 * exist in both directions.
 */
using UnityEngine;
using UnityEngine.UI;
using BrariMex;

public class MoneySaver : AbstractSerialiser
{
    public override void OnSerialise(ref AllDataContainer allData)
    {
        var data = Money.instance;
        allData.moneyData.currentBalance = data.currentBalance;
        allData.moneyData.graphInfo = data.graphInfo;
        allData.moneyData.quarterlyIncome = data.quarterlyIncome;
        allData.moneyData.quarterlyExpenses = data.quarterlyExpenses;
        allData.moneyData.lifetimeRev = data.lifetimeRev;

        allData.moneyData.runningDistSales = data.distSales;
        allData.moneyData.runningTavernSales = data.tavernSales;
        allData.moneyData.runningPropertySales = data.propertySales;
        allData.moneyData.runningOtherIncome = data.otherIncome;
        // Total revenue, total expenses and net income are saved as computed values. They are not
        // read back, because Money recomputes them from the categories.
        allData.moneyData.runningTotalRev = data.GetTotalRevenue();
        allData.moneyData.runningChateauMaint = data.chateauMaint;
        allData.moneyData.runningVineMaint = data.vineMaint;
        allData.moneyData.runningLakeMaint = data.lakeMaint;
        allData.moneyData.runningForestMaint = data.forestMaint;
        allData.moneyData.runningOfficeUpkeep = data.officeUpkeep;
        allData.moneyData.runningWinemakersWorkshop = data.winemakersWorkshop;
        allData.moneyData.runningResearchExpenses = data.researchExpenses;
        allData.moneyData.runningWorkerActions = data.workerActions;
        allData.moneyData.runningLandPurchases = data.landPurchases;
        allData.moneyData.runningHarvestExpenses = data.harvestExpenses;
        allData.moneyData.runningConstructionExpenses = data.constructionExpenses;
        allData.moneyData.runningVinePurchases = data.vinePurchases;
        allData.moneyData.runningStorageExpenses = data.storageExpenses;
        allData.moneyData.runningOtherExpenses = data.otherExpenses;
        allData.moneyData.runningTotalExpenses = data.GetTotalExpenses();
        allData.moneyData.runningNetIncome = data.GetNetIncome();
    }

    public override void OnDeserialise(ref AllDataContainer allData)
    {
        Money.instance.currentBalance = allData.moneyData.currentBalance;
        // The graph list is replaced without raising OnGraphInfoChanged.
        Money.instance.graphInfo = allData.moneyData.graphInfo;
        Money.instance.quarterlyIncome = allData.moneyData.quarterlyIncome;
        Money.instance.quarterlyExpenses = allData.moneyData.quarterlyExpenses;
        Money.instance.lifetimeRev = allData.moneyData.lifetimeRev;

        // SetUIBalance reads only currentBalance, so it can run before the category fields below
        // are restored.
        Money.instance.SetUIBalance();

        // The saved running fields map to their same-named Money categories, and each one must
        // match its counterpart in OnSerialise.
        Money.instance.distSales = allData.moneyData.runningDistSales;
        Money.instance.tavernSales = allData.moneyData.runningTavernSales;
        Money.instance.propertySales = allData.moneyData.runningPropertySales;
        Money.instance.otherIncome = allData.moneyData.runningOtherIncome;
        Money.instance.chateauMaint = allData.moneyData.runningChateauMaint;
        Money.instance.vineMaint = allData.moneyData.runningVineMaint;
        Money.instance.lakeMaint = allData.moneyData.runningLakeMaint;
        Money.instance.forestMaint = allData.moneyData.runningForestMaint;
        Money.instance.officeUpkeep = allData.moneyData.runningOfficeUpkeep;
        Money.instance.winemakersWorkshop = allData.moneyData.runningWinemakersWorkshop;
        Money.instance.researchExpenses = allData.moneyData.runningResearchExpenses;
        Money.instance.workerActions = allData.moneyData.runningWorkerActions;
        Money.instance.landPurchases = allData.moneyData.runningLandPurchases;
        Money.instance.harvestExpenses = allData.moneyData.runningHarvestExpenses;
        Money.instance.constructionExpenses = allData.moneyData.runningConstructionExpenses;
        Money.instance.vinePurchases = allData.moneyData.runningVinePurchases;
        Money.instance.storageExpenses = allData.moneyData.runningStorageExpenses;
        Money.instance.otherExpenses = allData.moneyData.runningOtherExpenses;
    }
}
