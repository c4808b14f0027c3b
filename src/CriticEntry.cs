using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One critic's row in the wine tasting menu: shows the critic and lets the player pick them for
/// the tasting.
/// </summary>
public class CriticEntry : MonoBehaviour
{
    public CriticData criticData;

    [SerializeField] Image criticImage;
    [SerializeField] Text criticName;
    [SerializeField] GameObject credibilityStarsParent;
    [SerializeField] GameObject selectedMarker;
    [SerializeField] Button selectButton;

    [HideInInspector] public bool isSelected;

    void Awake()
    {
        // The review reads a copy of criticData, so the allowance must already be set on this
        // field for the copy to carry it.
        criticData.SetDeviations();

        criticImage.sprite = criticData.criticSprite;
        criticName.text = criticData.criticName;

        // One star image per credibility star; the rest are hidden.
        Image[] credibilityStars = credibilityStarsParent.GetComponentsInChildren<Image>(true);
        for (int i = 0; i < credibilityStars.Length; i++)
        {
            credibilityStars[i].gameObject.SetActive(i < criticData.numCredibilityStars);
        }

        Deselect();
    }

    /// <summary>
    /// Called by the row's button: picks the critic, or drops them if already picked.
    /// </summary>
    public void ClickCritic()
    {
        SFXManager.instance.PlayGameButton();
        isSelected = !isSelected;
        selectedMarker.SetActive(isSelected);
        WineTastingManager.instance.UpdateSelection();
    }

    public void Deselect()
    {
        isSelected = false;
        selectedMarker.SetActive(false);
    }

    public void SetSelectable(bool selectable)
    {
        selectButton.interactable = selectable;
    }
}
