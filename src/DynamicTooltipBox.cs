using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one tooltip box that every DynamicTooltip shows, fills and moves. It starts hidden in the
/// scene.
/// </summary>
public class DynamicTooltipBox : MonoBehaviour
{
    /// <summary>
    /// The canvas the box is drawn on; DynamicTooltip maps the mouse into it when it is world
    /// space.
    /// </summary>
    public Canvas canvas;

    [SerializeField]
    private Text tooltipText;

    public void ShowTooltip(string text)
    {
        tooltipText.text = text;
        gameObject.SetActive(true);
    }

    public void HideTooltip()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The position is already in the canvas's space: screen pixels for an overlay canvas, world
    /// units for a world-space one.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }
}
