/*
 * Chooses, on every enable, which of three buttons a barrel option shows. Steel uses level2Button
 * and White uses level3Button; other types show only barrelButton. If canUnlockMethod is false,
 * the locked text shows with a research button that cannot be clicked; if it is true but
 * methodIsLocked is still set, the research button can be clicked; once both gates are passed the
 * plain barrel button shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarrelInfo : MonoBehaviour
{
    public BarrelTypes barrelType;
    public GameObject lockedText;
    public bool canUnlockMethod;
    public bool methodIsLocked;
    public Button barrelButton;
    public Button level2Button;
    public Button level3Button;

    void OnEnable()
    {
        // Defaults are reset first so a state from an earlier enable does not linger when the
        // flags have changed.
        barrelButton.gameObject.SetActive(true);
        level2Button.gameObject.SetActive(false);
        level3Button.gameObject.SetActive(false);
        if (barrelType == BarrelTypes.Steel)
        {
            if (canUnlockMethod)
            {
                lockedText.SetActive(false);
                if (methodIsLocked)
                {
                    level2Button.gameObject.SetActive(true);
                    level2Button.interactable = true;
                    barrelButton.gameObject.SetActive(false);
                }
                else
                {
                    level2Button.gameObject.SetActive(false);
                }
            }
            else
            {
                // Not yet reachable: research button visible but disabled, barrel button hidden.
                lockedText.SetActive(true);
                level2Button.gameObject.SetActive(true);
                level2Button.interactable = false;
                barrelButton.gameObject.SetActive(false);
            }
        }
        else if (barrelType == BarrelTypes.White)
        {
            if (canUnlockMethod)
            {
                lockedText.SetActive(false);
                if (methodIsLocked)
                {
                    level3Button.gameObject.SetActive(true);
                    level3Button.interactable = true;
                    barrelButton.gameObject.SetActive(false);
                }
                else
                {
                    level3Button.gameObject.SetActive(false);
                }
            }
            else
            {
                lockedText.SetActive(true);
                level3Button.gameObject.SetActive(true);
                level3Button.interactable = false;
                barrelButton.gameObject.SetActive(false);
            }
        }
    }
}
