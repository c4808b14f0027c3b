/// <summary>
/// Supplies summer's four transition thresholds, which SeasonalWeather compares against the roll.
/// </summary>
public class SummerWeather : SeasonalWeather
{
    public override void SetThresholds()
    {
        clearToCloudThreshold = 65;
        cloudToClearThreshold = 50;
        cloudToRainThreshold = 75;
        rainToCloudThreshold = 75;
    }
}
