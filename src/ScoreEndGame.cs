using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown in the hundredth year with what the vineyard achieved. Time is paused while it is open;
/// closing it lets the game carry on.
/// </summary>
public class ScoreEndGame : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the popup must be active when the scene loads; it hides itself there.
    /// </summary>
    public static ScoreEndGame instance;

    private const string PERCENT = "%";

    [SerializeField]
    private Text chateauTitle;
    [SerializeField]
    private Text age;
    [SerializeField]
    private Text lifetimeRev;
    [SerializeField]
    private Text lifetimeWines;
    [SerializeField]
    private Text renown;

    private void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public void OpenPopup()
    {
        gameObject.SetActive(true);
        TimeController.instance.PauseTime(true);

        // Localised strings use % as the placeholder for the value, as in the chateau menu.
        GameManager gameManager = GameManager.instance;
        chateauTitle.text = Localisation.instance.GetText("ChateauTitle").Replace(PERCENT, " " + gameManager.vineyardName).ToUpper();
        age.text = Localisation.instance.GetText("ChateauAgeId").Replace(PERCENT, " " + gameManager.vineyardAge);
        lifetimeRev.text = Localisation.instance.GetText("LifetimeRev").Replace(PERCENT, " " + Money.instance.GetLifetimeRevStr());
        lifetimeWines.text = Localisation.instance.GetText("LifetimeWines").Replace(PERCENT, " " + gameManager.GetLifetimeFiveStarWines());
        renown.text = Localisation.instance.GetText("FinalRenownId").Replace(PERCENT, " " + gameManager.GetChateauRenown());
    }

    public void ClosePopup()
    {
        SFXManager.instance.PlayGameButton();
        gameObject.SetActive(false);
        TimeController.instance.PauseTime(false);
    }
}
