/*
 * Checks the vineyard name typed for a new game and starts the game when Enter is pressed.
 * ValidateName trims the input, stores it in trimmedText, sets isValid and colours the
 * instructions, so it must run before PressedEnter. PressedEnter proceeds only if the name is
 * valid and mainMenuManager.FinishedLoading is true. It then writes the name to every
 * SetVineyardName and to GameManager, starts time and switches to the game view. Finally it hides
 * this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class VineyardNameVaildation : MonoBehaviour {

    [SerializeField]
    private Text instructions;
    [HideInInspector]
    public bool isValid = false;

    [SerializeField]
    private SwapView swapView;
    [SerializeField]
    private InteractableButton newGameButton;
    [SerializeField]
    private GameObject resumeButton;
    [SerializeField]
    private MainMenuManager mainMenuManager;
    [SerializeField]
    private TimePropertySwitcher timeProperties;

    private SetVineyardName[] namings;

    private Text newGameText;
    private Text resumeText;

    private string trimmedText;

    [SerializeField]
    private InputField inputField;

    private void Awake()
    {
        newGameText = newGameButton.GetComponentInChildren<Text>();
        resumeText = resumeButton.GetComponentInChildren<Text>();
    }

    private void OnEnable()
    {
        // Focuses the input field each time the name screen is shown.
        inputField.Select();
        inputField.ActivateInputField();
    }

    public void ValidateName(string inputText)
    {
        // Example: "  Hill  " trims to "Hill", length 4, which is valid. A 17-character name
        // fails.
        inputText = inputText.Trim();
        trimmedText = inputText;

        // A trimmed name of 1 to 16 characters passes.
        if (trimmedText.Length > 0 && trimmedText.Length <= 16)
        {
            isValid = true;
            instructions.color = Color.black;
        }
        else
        {
            isValid = false;
            instructions.color = Color.red;
        }
    }

    public void PressedEnter()
    {
        if (isValid && mainMenuManager.FinishedLoading)
        {
            SFXManager.instance.PlayMenuButton();
            // Clearing the flag stops a second Enter from starting the game twice.
            mainMenuManager.FinishedLoading = false;

            // FindObjectsOfTypeAll also returns inactive objects, so hidden name labels are
            // updated too.
            namings = Resources.FindObjectsOfTypeAll<SetVineyardName>();
            foreach (SetVineyardName name in namings)
            {
                name.SetText(trimmedText);
            }
            mainMenuManager.isPlaying = true;
            GameManager.instance.vineyardName = trimmedText;
            resumeButton.SetActive(true);
            newGameButton.SetButtonInteractable(true);
            SetFontSizes();

            // Clears the field so the next new game starts empty.
            inputField.text = string.Empty;

            TimeController.instance.StartTime();
            timeProperties.SetTimeProperties();
            swapView.SwapToGameView(true);
            // Hides itself; OnEnable refocuses the field the next time it is shown.
            this.gameObject.SetActive(false);
        }
    }

    private void SetFontSizes()
    {
        newGameText.fontSize = 28;
        resumeText.fontSize = 34;

    }

}
