using UnityEngine;

/// <summary>
/// Hub of the in-game menus: hands out the shared tooltip box and opens the varietal menu for a
/// planting tile.
/// </summary>
public class GameMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; DynamicTooltip's Awake reads it, so this must wake before any of them.
    /// </summary>
    public static GameMenuManager instance;

    [SerializeField]
    private DynamicTooltipBox tooltipBox;
    [SerializeField]
    private VarietalManager varietalManager;

    private CanvasGroup menuCanvasGroup;

    private void Awake()
    {
        instance = this;
        // Needs a GameObject named MenuSystem with a CanvasGroup, as the other menus do.
        menuCanvasGroup = GameObject.Find("MenuSystem").GetComponent<CanvasGroup>();
    }

    public DynamicTooltipBox GetTooltipBox()
    {
        return tooltipBox;
    }

    /// <summary>
    /// The menu is opened before it is set up, so its Awake (which hides every soil selector) has
    /// run before the tile's selector is shown. The caller pauses time.
    /// </summary>
    public void SelectVarietal(PlantingTiles tile)
    {
        menuCanvasGroup.alpha = 1;
        menuCanvasGroup.interactable = true;
        varietalManager.Activate(true);
        varietalManager.InitVarietal(tile);
    }
}
