using UnityEngine;

/// <summary>
/// Pages through the bottle shapes in the bottling menu, one BottleInfo card a screen, and tells
/// listeners whenever the player turns to another shape.
/// </summary>
public class ScreenSwipeBottleShape : ScreenSwipe
{
    public delegate void BottleTypeChanged();
    /// <summary>
    /// Static, so listeners must remove their handler when they no longer want it.
    /// </summary>
    public static event BottleTypeChanged OnBottleTypeChanged;

    /// <summary>
    /// The up and down buttons already page the screens; the event is added after that listener,
    /// so it fires once the new screen is current.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        upButton.onClick.AddListener(NotifyBottleTypeChanged);
        downButton.onClick.AddListener(NotifyBottleTypeChanged);
    }

    /// <summary>
    /// The card on the screen now showing; it may sit on the screen object or below it.
    /// </summary>
    public BottleInfo GetCurrentBottleInfo()
    {
        return screens[currentScreen].transform.GetComponentInChildren<BottleInfo>(true);
    }

    private void NotifyBottleTypeChanged()
    {
        if (OnBottleTypeChanged != null)
        {
            OnBottleTypeChanged();
        }
    }
}
