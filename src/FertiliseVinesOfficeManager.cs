/*
 * Fertilise-vines icon: it sets its cost and starts hidden, and on deactivation it clears
 * OfficeButtons.fertiliseVinesActive.
 */
using UnityEngine;

public class FertiliseVinesOfficeManager : SpriteOfficeManager
{
    protected override void Awake()
    {
        base.Awake();
        cost = OfficeButtons.FERTILISE_VINES_COST;
        gameObject.SetActive(false);
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.fertiliseVinesActive = false;
        gameObject.SetActive(false);
    }
}
