/*
 * Popup for an empty plains lot that remembers which tile opened it and passes that tile to
 * ConstructionManager when building is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyLotInfo : MonoBehaviour
{
    [HideInInspector] public Button constructButton;
    PlainsTile plainsTile;

    void Awake() {
        constructButton = GetComponentInChildren<Button>();
    }

    /// <summary>
    /// OpenPopup must run first so plainsTile is set; the popup hides itself once the construction
    /// menu opens.
    /// </summary>
    public void ConstructBuilding() {
        ConstructionManager.instance.OpenMenu(plainsTile);
        gameObject.SetActive(false);
    }

    public void OpenPopup(PlainsTile tile) {
        gameObject.SetActive(true);
        plainsTile = tile;
    }
}
