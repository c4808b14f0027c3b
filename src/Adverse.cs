/// <summary>
/// Tracks runs of clear and rainy weather to raise drought and rot flags, which AdverseWeather
/// exposes through its WeatherStatusEffects field. Each AddClear, AddRain or AddCloud call raises
/// the matching counter, ages the other counters through RainCheck and ClearCheck, then recomputes
/// both flags and fires the static OnStatusChanged event. A counter drops by one for every two
/// reports since the last report of its own weather, and it never goes below zero. Drought holds
/// while clearCount is at least 8, and rot holds while rainCount is at least 5.
/// </summary>
public struct WeatherStatusEffects
{
    public bool isDrought;
    public bool isRot;

    public void Reset() 
    {
        isDrought = false;
        isRot = false;
    }
}

public class AdverseWeather 
{
    public delegate void StatusChanged();
    public static event StatusChanged OnStatusChanged;

    const int DROUGHT_VAL = 8;
    const int ROT_VAL = 5;
    const int MAX_COUNT = 2;

    public WeatherStatusEffects effects;
  
    /// <summary>
    /// clearCount and rainCount are the decaying tallies; notRainCount and notClearCount count
    /// reports since the last rain or clear and wrap back to zero at MAX_COUNT.
    /// </summary>
    int clearCount;
    int rainCount;

    int notRainCount;
    int notClearCount;

    // Called when a clear weather has occured
    public void AddClear()
    {
        clearCount++;
        notClearCount = 0;

        RainCheck();
        CheckAdverse();
    }

    void RainCheck()
    {
        notRainCount++;
        // Example: rainCount 3, then clear and cloud arrive: notRainCount goes 1 then 2, so
        // rainCount becomes 2 and the step counter restarts.
        if (notRainCount == MAX_COUNT)
        {
            if (rainCount > 0)
            {
                rainCount--;
            }
            notRainCount = 0;
        }
    }

    void ClearCheck()
    {
        notClearCount++;
        if (notClearCount == MAX_COUNT)
        {
            if (clearCount > 0)
            {
                clearCount--;
            }
            notClearCount = 0;
        }
    }

    // Called when a rain weather has occured
    public void AddRain()
    {
        rainCount++;
        notRainCount = 0;

        ClearCheck();
        CheckAdverse();
    }

    // Called when a cloud weather has occured
    public void AddCloud()
    {
        RainCheck();
        ClearCheck();
        CheckAdverse();
    }

    void CheckAdverse()
    {
        CheckDrought();
        CheckRot();
        NotifyStatusChanged();
    }



    void CheckDrought()
    {
        if (clearCount >= DROUGHT_VAL)
        {
            effects.isDrought = true;
        }
        else
        {
            effects.isDrought = false;
        }
    }

    void CheckRot()
    {
        if (rainCount >= ROT_VAL)
        {
            effects.isRot = true;
        }
        else
        {
            effects.isRot = false;
        }
    }

    public void ResetAdverseWeather()
    {
        effects.Reset();
        // The flags are cleared directly rather than through CheckAdverse, and listeners hear of
        // it before the counters are zeroed.
        NotifyStatusChanged();

        clearCount = 0;
        rainCount = 0;
        notRainCount = 0;
        notClearCount = 0;
    }

    private void NotifyStatusChanged()
    {
        // An event with no subscribers is null, so the check avoids a NullReferenceException.
        if (OnStatusChanged != null)
        {
            OnStatusChanged();
        }
    }
}
