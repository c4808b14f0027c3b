/*
 * Trim-foliage action that takes its cost from OfficeButtons, hides itself in Awake and clears its
 * OfficeButtons flag when deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrimFoliageOfficeManager : SpriteOfficeManager
{
    protected override void Awake()
    {
        base.Awake();

        cost = OfficeButtons.TRIM_FOLIAGE_COST;

        gameObject.SetActive(false);
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.trimFoliageActive = false;
        gameObject.SetActive(false);
    }
}
