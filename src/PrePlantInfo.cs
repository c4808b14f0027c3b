/*
 * Drives the popup shown before a tile is bought. It shows or hides the buy, reroll and plant
 * buttons, sets their tooltip texts, and asks TileManager whether the reroll button may be used
 * for a coordinate. Button handlers are attached by Tile, which shares this one popup between
 * tiles and clears listeners before adding its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrePlantInfo : AbstractWorldPopupInfo
{
    [SerializeField] private GameObject replantText;

    public Button solidifyButton;
    public Button rerollButton;
    public Button selectButton;
    public Button cancelButton;

    /// <summary>
    /// Cached in Awake, so the reroll and solidify buttons and the inherited tileName must carry
    /// these components before this object first wakes.
    /// </summary>
    private InteractableButton rerollInt;
    private DynamicTooltip tileNameTooltip;
    private DynamicTooltip solidifyTooltip;
    private DynamicTooltip rerollTooltip;

    private void Awake()
    {
        rerollInt = rerollButton.GetComponent<InteractableButton>();
        InitTooltips();
    }

    private void InitTooltips()
    {
        tileNameTooltip = tileName.GetComponent<DynamicTooltip>();
        solidifyTooltip = solidifyButton.GetComponent<DynamicTooltip>();
        rerollTooltip = rerollButton.GetComponent<DynamicTooltip>();
    }
    
    public void EnableSolidifyButton(bool enable)
    {
        solidifyButton.gameObject.SetActive(enable);
    }

    public void EnableRerollButton(bool enable)
    {
        rerollButton.gameObject.SetActive(enable);
    }

    public void EnablePlantButton(bool enable)
    {
        selectButton.gameObject.SetActive(enable);
    }

    /// <summary>
    /// UnityEvent.RemoveAllListeners clears only listeners added from code, not those assigned in
    /// the Inspector.
    /// </summary>
    public void RemoveAllListeners()
    {
        solidifyButton.onClick.RemoveAllListeners();
        rerollButton.onClick.RemoveAllListeners();
        selectButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
    }

    public void SetRerollButtonInteractable(AxialCoord coordinate)
    {
        // The state follows TileManager.CanReroll at call time, so Tile calls this again after
        // each reroll and each time the menu opens.
        rerollInt.SetButtonInteractable(TileManager.instance.CanReroll(coordinate));
    }

    public void SetTooltips(string tooltipTileName, string tooltipAddTile, string tooltipReroll)
    {
        tileNameTooltip.SetTooltipText(tooltipTileName);
        solidifyTooltip.SetTooltipText(tooltipAddTile);
        rerollTooltip.SetTooltipText(tooltipReroll);
    }

    public void ActivateReplantText(bool activate)
    {
        replantText.SetActive(activate);
    }
}
