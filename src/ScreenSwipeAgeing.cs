using UnityEngine;

/// <summary>
/// Pages through the barrel types of one wine tab, one BarrelInfo card a screen.
/// </summary>
public class ScreenSwipeAgeing : ScreenSwipe
{
    /// <summary>
    /// The card on the screen now showing; it may sit on the screen object or below it.
    /// </summary>
    public BarrelInfo GetCurrentBarrelInfo()
    {
        return screens[currentScreen].transform.GetComponentInChildren<BarrelInfo>(true);
    }
}
