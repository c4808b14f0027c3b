using System;

/// <summary>
/// The saved state of one winemaking step (crush, ferment, press or age): whether the step is
/// waiting for the player, and the progress bar its menu was running.
/// </summary>
[Serializable]
public class ProgressMenuData
{
    public bool canDo;
    public bool isRunning;
    public float entryTime;
    public float progressBarStartVal;
    public float savedDuration;

    /// <summary>
    /// Copies the manager's running bar into the save. entryTime is the seconds left and the bar
    /// still has 1 - progressBarStartVal to fill, so the bar's full length is their ratio, e.g.
    /// 6 s left at 0.4 filled gives 10 s. With no bar part-way, there is no length to keep.
    /// </summary>
    public void SetData(bool canDo, AbstractProgressMenuManager manager)
    {
        this.canDo = canDo;
        isRunning = manager.isRunning;
        entryTime = manager.entryTime;
        progressBarStartVal = manager.progressBarStartVal;

        if (progressBarStartVal > 0f && progressBarStartVal < 1f)
        {
            savedDuration = entryTime / (1f - progressBarStartVal);
        }
        else
        {
            savedDuration = 0f;
        }
    }

    /// <summary>
    /// Copies the saved bar back, ready for the manager's RestartProgress.
    /// </summary>
    public void SetManager(AbstractProgressMenuManager manager)
    {
        manager.isRunning = isRunning;
        manager.entryTime = entryTime;
        manager.progressBarStartVal = progressBarStartVal;
        manager.savedDuration = savedDuration;
    }
}
