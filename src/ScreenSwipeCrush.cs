using UnityEngine;

/// <summary>
/// Pages through the crushing methods of one wine tab, one CrushingInfo card a screen.
/// </summary>
public class ScreenSwipeCrush : ScreenSwipe
{
    /// <summary>
    /// The card on the screen now showing; it may sit on the screen object or below it.
    /// </summary>
    public CrushingInfo GetCurrentCrushingInfo()
    {
        return screens[currentScreen].transform.GetComponentInChildren<CrushingInfo>(true);
    }
}
