using UnityEngine;

/// <summary>
/// One fermentation length in the fermentation menu: how many months it takes and how much it
/// lowers the wine's sweetness.
/// </summary>
public class FermentDuration : MonoBehaviour
{
    /// <summary>
    /// Months of fermenting; the menu runs for the longest chosen length at 20 UI seconds a month.
    /// </summary>
    public int duration;

    [SerializeField]
    private int sweetness;

    /// <summary>
    /// Points of sweetness the fermentation takes off the wine.
    /// </summary>
    public int Sweetness
    {
        get { return sweetness; }
    }
}
