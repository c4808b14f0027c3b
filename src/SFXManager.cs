using UnityEngine;

/// <summary>
/// Plays the game's sound effects. Each sound has its own AudioSource, so one effect never cuts
/// another short.
/// </summary>
public class SFXManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance to wake wins.
    /// </summary>
    public static SFXManager instance;

    [SerializeField]
    private AudioSource gameButton;
    [SerializeField]
    private AudioSource menuButton;
    [SerializeField]
    private AudioSource bottlingPopup;
    [SerializeField]
    private AudioSource harvest;
    [SerializeField]
    private AudioSource marketingPopup;
    [SerializeField]
    private AudioSource plantGrow;
    [SerializeField]
    private AudioSource wineReviewPopup;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Buttons inside the game's menus.
    /// </summary>
    public void PlayGameButton()
    {
        gameButton.Play();
    }

    /// <summary>
    /// Buttons of the main menu, settings and save screens.
    /// </summary>
    public void PlayMenuButton()
    {
        menuButton.Play();
    }

    public void PlayBottlingPopup()
    {
        bottlingPopup.Play();
    }

    public void PlayHarvest()
    {
        harvest.Play();
    }

    public void PlayMarketingPopup()
    {
        marketingPopup.Play();
    }

    public void PlayPlantGrow()
    {
        plantGrow.Play();
    }

    public void PlayWineReviewPopup()
    {
        wineReviewPopup.Play();
    }
}
