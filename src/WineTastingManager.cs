using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wine tasting menu opened from a bottle row: the player picks three critics, then the tasting
/// hands them to the review menu. Reached through the static instance.
/// </summary>
public class WineTastingManager : AbstractMenu
{
    public static WineTastingManager instance;

    /// <summary>
    /// The review averages over three critics and has a review card for each, so exactly three
    /// must be picked.
    /// </summary>
    public const int NUM_CRITICS = 3;

    private const string PERCENT = "%";

    [SerializeField] WineReviewManager wineReviewManager;
    [SerializeField] Button tastingButton;
    [SerializeField] Text numChosenText;

    CriticEntry[] critics;
    Wine wine;
    BottleEntry bottleEntry;

    void Awake()
    {
        instance = this;
        vertSlider = GetComponent<UpDownSlider>();
        critics = GetComponentsInChildren<CriticEntry>(true);
    }

    /// <summary>
    /// Every critic starts unpicked, so the tasting button stays off until three are chosen.
    /// </summary>
    public void OpenMenu(Wine wineToTaste, BottleEntry entry)
    {
        gameObject.SetActive(true);
        vertSlider.SlideUp();
        isOpen = true;
        SFXManager.instance.PlayGameButton();
        wine = wineToTaste;
        bottleEntry = entry;

        foreach (CriticEntry critic in critics)
        {
            critic.Deselect();
        }
        UpdateSelection();
    }

    /// <summary>
    /// Once three critics are picked the others can't be picked, until one is dropped again.
    /// </summary>
    public void UpdateSelection()
    {
        int numChosen = GetSelectedCritics().Count;
        bool canChooseMore = numChosen < NUM_CRITICS;
        foreach (CriticEntry critic in critics)
        {
            critic.SetSelectable(canChooseMore || critic.isSelected);
        }

        tastingButton.interactable = numChosen == NUM_CRITICS;
        numChosenText.text = Localisation.instance.GetText("CriticsChosen")
            .Replace(PERCENT, numChosen + "/" + NUM_CRITICS);
    }

    /// <summary>
    /// Critics in row order, so the review cards follow the order of the list.
    /// </summary>
    List<CriticEntry> GetSelectedCritics()
    {
        List<CriticEntry> selectedCritics = new List<CriticEntry>();
        foreach (CriticEntry critic in critics)
        {
            if (critic.isSelected)
            {
                selectedCritics.Add(critic);
            }
        }
        return selectedCritics;
    }

    /// <summary>
    /// The tasting menu stays up behind the reviews; the review menu's close button slides both
    /// down. The button is switched off so one wine is only tasted once.
    /// </summary>
    public void HoldTasting()
    {
        List<CriticEntry> selectedCritics = GetSelectedCritics();
        if (selectedCritics.Count != NUM_CRITICS)
        {
            return;
        }

        SFXManager.instance.PlayGameButton();
        tastingButton.interactable = false;
        wineReviewManager.OpenMenu(wine, selectedCritics, bottleEntry);
    }

    public void Cancel()
    {
        SFXManager.instance.PlayGameButton();
        SlideDownKeepPause();
    }

    /// <summary>
    /// Slides down back to the cellar, which stays open, so the game stays paused.
    /// </summary>
    public void SlideDownKeepPause()
    {
        vertSlider.SlideDownKeepPause();
        isOpen = false;
    }
}
