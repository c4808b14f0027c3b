/*
 * Shows a tooltip box for a UI element and keeps the box following the mouse while it is shown.
 * ShowTooltip ignores its event data; it shows the current text only when the element is
 * interactable and starts a per-frame positioning loop. HideTooltip clears isShowing, which ends
 * that loop on its next frame. If no box is assigned in the inspector, the one from
 * GameMenuManager is used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class DynamicTooltip : MonoBehaviour
{
    [SerializeField]
    private DynamicTooltipBox box;
    [SerializeField]
    private Vector3 offset;

    /// <summary>
    /// "DEFAULT" is shown until SetTooltipText supplies real text.
    /// </summary>
    private string tooltipText = "DEFAULT";

    private bool isShowing;
    private Button button;
    private RectTransform attachedTransform;




void Awake()
	{
        button = GetComponent<Button>();
        attachedTransform = GetComponent<RectTransform>();

        if (box == null)
        {
            // The fallback needs GameMenuManager.instance to be set before this Awake runs.
            box = GameMenuManager.instance.GetTooltipBox();
        }

    }
    public bool IsShowing()
    {
        return isShowing;
    }

    public void SetTooltipText(string newText)
    {
        tooltipText = newText;

        // If the tooltip was already showing, update the box right away
        if (isShowing && IsInteractable())
        {
            box.ShowTooltip(tooltipText);
        }
        // A non-interactable button hides the box if it was showing its tooltip.
        if (isShowing && !IsInteractable())
        {
            HideTooltip();
        }

    }

    bool IsInteractable()
    {
        // An element without a Button component counts as interactable.
        bool interactable = true;
        if (button != null)
        {
            if (!button.interactable)
            {
                interactable = false;
            }
        }
        return interactable;
    }
    public void ShowTooltip(BaseEventData eventData)
    {
        if (IsInteractable())
        {
            box.ShowTooltip(tooltipText);

            isShowing = true;

            // Each show starts a new MoveTooltip; an earlier loop only stops once isShowing turns
            // false.
            StartCoroutine(MoveTooltip());
        }
    }

    IEnumerator MoveTooltip()
    {
        // In screen-space canvases the box sits 40 pixels above the cursor; world-space canvases
        // use the serialized offset instead.
        Vector3 screenspaceOffset = new Vector3(0f, 40f, 0f);

        Canvas boxCanvas = this.box.canvas;
        // The render mode is read once, when the loop starts.
        RenderMode boxCanvasMode = boxCanvas.renderMode;

        while (isShowing)
        {
            Vector3 position;

            if (boxCanvasMode == RenderMode.WorldSpace)
            {
                Vector2 localPoint;
                // The mouse position in pixels is converted to a local point on the canvas through
                // its camera, then to a world position.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(boxCanvas.transform as RectTransform, Input.mousePosition, boxCanvas.worldCamera, out localPoint);
                position = boxCanvas.transform.TransformPoint(localPoint);
                position = position + offset;
            }

            else
            {
                position = Input.mousePosition + screenspaceOffset;
            }

            box.SetPosition(position);

            yield return null;
        }
    }

    public void HideTooltip()
    {
        box.HideTooltip();

        isShowing = false;
    }
}
