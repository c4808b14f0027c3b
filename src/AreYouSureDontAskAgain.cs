using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no confirmation for worker actions with a "don't ask again" toggle. Callers give the
/// buttons their own listeners each time and read askAgain when the player answers.
/// </summary>
public class AreYouSureDontAskAgain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the popup must be active when the scene loads; it hides itself there.
    /// </summary>
    public static AreYouSureDontAskAgain instance;

    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button noButton;
    [SerializeField]
    private Toggle dontAskAgainToggle;

    /// <summary>
    /// False while "don't ask again" is ticked. The toggle is not reset on opening, so the choice
    /// stays as the player left it.
    /// </summary>
    public bool askAgain
    {
        get { return !dontAskAgainToggle.isOn; }
    }

    private void Awake()
    {
        instance = this;
        ClosePopup();
    }

    public void OpenPopup()
    {
        gameObject.SetActive(true);
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }

    public Button GetYesButton()
    {
        return yesButton;
    }

    public Button GetNoButton()
    {
        return noButton;
    }
}
