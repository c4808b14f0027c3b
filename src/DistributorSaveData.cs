/*
 * Stores one distributor entry's selling progress and relationship rating so it can be written
 * into a save and later copied back onto a live DistributorEntry. The distributor value is the key
 * GameManagerData uses to pair a record with its entry.
 */
using System;

[Serializable]
public class DistributorSaveData {

    public bool sellingTo;
    public int numBottlesToSell;
    public Wine wineSelling;
    public bool isRunning;
    public int numSold;
    public int totalNumToSell;
    public int monthCount;
    public int numSellingThisMonth;
    public int numMonthsToSell;
    public int lastOnesForSale;
    public int monthNumForSale;
    public float initialWaitTime;
    /// <summary>
    /// Identifies which live entry this record belongs to when loading.
    /// </summary>
    public Distributors distributor;
    public int relationshipRating;

    public DistributorSaveData(DistributorEntry entry)
    {
        sellingTo = entry.sellingTo;
        numBottlesToSell = entry.numBottlesToSell;
        wineSelling = entry.wineSelling;
        isRunning = entry.isRunning;
        numSold = entry.numSold;
        totalNumToSell = entry.totalNumToSell;
        monthCount = entry.monthCount;
        numSellingThisMonth = entry.numSellingThisMonth;
        numMonthsToSell = entry.numMonthsToSell;
        lastOnesForSale = entry.lastOnesForSale;
        monthNumForSale = entry.monthNumForSale;
        initialWaitTime = entry.initialWaitTime;
        distributor = entry.distributorData.distributor;
        // Read and written through RelationshipRating on the entry's distributorData rather than
        // on the entry itself.
        relationshipRating = entry.distributorData.RelationshipRating;
    }

    /// <summary>
    /// Copies every stored field back onto the given entry, including its distributorData's
    /// distributor and rating.
    /// </summary>
    public void LoadDistributor(DistributorEntry entry)
    {
        entry.sellingTo = sellingTo;
        entry.numBottlesToSell = numBottlesToSell;
        entry.wineSelling = wineSelling;
        entry.isRunning = isRunning;
        entry.numSold = numSold;
        entry.totalNumToSell = totalNumToSell;
        entry.monthCount = monthCount;
        entry.numSellingThisMonth = numSellingThisMonth;
        entry.numMonthsToSell = numMonthsToSell;
        entry.lastOnesForSale = lastOnesForSale;
        entry.monthNumForSale = monthNumForSale;
        entry.initialWaitTime = initialWaitTime;
        entry.distributorData.distributor = distributor;
        entry.distributorData.RelationshipRating = relationshipRating;
    }
}
