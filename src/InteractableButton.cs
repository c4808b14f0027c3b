using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches its Button on or off and fades the button's label to match, since the button's own
/// tint does not reach the label.
/// </summary>
public class InteractableButton : MonoBehaviour
{
    private const float DISABLED_ALPHA = 0.5f;

    private Button button;
    private Text label;

    /// <summary>
    /// Looks its parts up on first use: buttons on hidden pages are set before their Awake runs.
    /// </summary>
    public void SetButtonInteractable(bool interactable)
    {
        if (button == null)
        {
            button = GetComponent<Button>();
            label = GetComponentInChildren<Text>(true);
        }

        button.interactable = interactable;

        Color colour = label.color;
        colour.a = interactable ? 1f : DISABLED_ALPHA;
        label.color = colour;
    }
}
