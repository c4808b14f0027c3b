/*
 * Phylloxera treatment action that takes its cost from OfficeButtons, hides itself in Awake and
 * clears its OfficeButtons flag when deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhylloxeraOfficeManager : SpriteOfficeManager
{
    protected override void Awake()
    {
        base.Awake();

        cost = OfficeButtons.PHYLLOXERA_TREATMENT_COST;

        gameObject.SetActive(false); // Hide when play
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.phylloxeraTreatmentActive = false;
        gameObject.SetActive(false);
    }
}
