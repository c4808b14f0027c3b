using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared yes/no confirmation. Callers open it by activating its GameObject and give the buttons
/// their own listeners each time; it starts hidden in the scene.
/// </summary>
public class AreYouSurePopup : MonoBehaviour
{
    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button noButton;

    public Button GetYesButton()
    {
        return yesButton;
    }

    public Button GetNoButton()
    {
        return noButton;
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }
}
