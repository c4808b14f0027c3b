using System;

/// <summary>
/// The saved state of the chateau's yearly steps before the wine reaches the cellar: the harvest
/// and its progress, the waits before each step's menu opens on its own, and each step's menu.
/// </summary>
[Serializable]
public class PreCellarMenuData
{
    public bool yearsHarvested;
    public bool canHarvest;
    public bool harvestIsRunning;
    public float harvestEntryTime;
    public float harvestProgressBarStartVal;
    public bool fastHarvest;

    public bool crushWaitIsRunning;
    public float crushWaitTime;
    public bool fermentWaitIsRunning;
    public float fermentWaitTime;
    public bool pressWaitIsRunning;
    public float pressWaitTime;
    public bool ageWaitIsRunning;
    public float ageWaitTime;

    public ProgressMenuData crushData = new ProgressMenuData();
    public ProgressMenuData fermentData = new ProgressMenuData();
    public ProgressMenuData pressData = new ProgressMenuData();
    public ProgressMenuData ageData = new ProgressMenuData();
}
