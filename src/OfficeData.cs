/*
 * Timer and research state of one office action, copied to and from an AbstractOfficeManager.
 */
using System;

[Serializable]
public class OfficeData {

    public bool cooldownFinished;
    public float entryTime;
    public float startTime; //not used currently

    public bool beingResearched;
    public float researchEntryTime;
    public bool finishedResearch;

    /// <summary>
    /// Snapshot for saving: reads cooldown, entry time and research fields from the manager.
    /// </summary>
    public void SetOfficeData(AbstractOfficeManager manager)
    {
        cooldownFinished = manager.CooldownFinished;
        entryTime = manager.entryTime;

        beingResearched = manager.beingResearched;
        researchEntryTime = manager.researchEntryTime;
        finishedResearch = manager.finishedResearch;
    }

    /// <summary>
    /// Mirror of SetOfficeData for loading; startTime is copied in neither direction.
    /// </summary>
    public void SetManager(AbstractOfficeManager manager)
    {
        manager.CooldownFinished = cooldownFinished;
        manager.entryTime = entryTime;

        manager.beingResearched = beingResearched;
        manager.researchEntryTime = researchEntryTime;
        manager.finishedResearch = finishedResearch;

    }
}
