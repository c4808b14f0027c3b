/*
 * Prepare-planting action whose button is usable only outside fruiting time and after its cooldown
 * has finished. It subscribes to GameManager.OnFruitingTime in Awake and unsubscribes in
 * OnDestroy. Each time the event fires, it asks the base class to re-check manual activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreparePlantingOfficeManager : SpriteOfficeManager
{
    protected override void Awake()
    {
        base.Awake();

        GameManager.OnFruitingTime += SetPrepareAvailable;

        cost = OfficeButtons.PREPARE_FOR_PLANTING_COST;

        gameObject.SetActive(false); // Hide when play
    }

    private void OnDestroy()
    {
        GameManager.OnFruitingTime -= SetPrepareAvailable;
    }

    private void SetPrepareAvailable(bool isFruiting)
    {
        ManuallyActivateButton();
    }

    public override bool GetManualActivationBool()
    {
        return !GameManager.instance.isFruitingTime && CooldownFinished;
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.preparePlantingActive = false;
        gameObject.SetActive(false);
    }
}
