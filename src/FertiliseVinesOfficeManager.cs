using UnityEngine;

public class FertiliseVinesOfficeManager : SpriteOfficeManager
{
    protected override void Awake()
    {
        // Costs 5000 and starts hidden until clicked.
        base.Awake();
        cost = 5000f;
        gameObject.SetActive(false);
    }

    public override void DeactivateObject()
    {
        // Clears the active flag before hiding.
        OfficeButtons.instance.fertiliseVinesActive = false;
        gameObject.SetActive(false);
    }
}
