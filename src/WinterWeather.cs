/*
 * Winter's thresholds: rolls below 85 cloud a clear sky, and rain persists on rolls of 30 or more.
 */
using UnityEngine;

public class WinterWeather : SeasonalWeather
{
    public override void SetThresholds()
    {
        clearToCloudThreshold = 85;
        cloudToClearThreshold = 12;
        cloudToRainThreshold = 38;
        rainToCloudThreshold = 30;
    }
}
