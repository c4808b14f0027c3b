/*
 * Sets this object's DynamicTooltip text to the localised string keyed by tooltipId followed by
 * "IconTT". It refreshes that text whenever Localisation raises OnUpdateLocalisation, until the
 * object is destroyed.
 */
using UnityEngine;

public class SetOfficeTooltip : MonoBehaviour
{
    protected const string TOOLTIP_ID = "IconTT";

    [SerializeField] private string tooltipId;
    protected DynamicTooltip tooltip;

    private void Awake()
    {
        tooltip = GetComponent<DynamicTooltip>();
        Localisation.instance.OnUpdateLocalisation += SetText;
        SetText();
    }

    private void SetText()
    {
        tooltip.SetTooltipText(
            Localisation.instance.GetText(tooltipId + TOOLTIP_ID));
    }

    private void OnDestroy()
    {
        Localisation.instance.OnUpdateLocalisation -= SetText;
    }
}
