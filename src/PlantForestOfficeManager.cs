/*
 * Plant-forest action that starts ready, with its cooldown already finished, and hides itself in
 * Awake. Playing it starts the cooldown and countdown coroutines on officeItems, and manual
 * activation is allowed only once that cooldown has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlantForestOfficeManager : SpriteOfficeManager
{
    private const string START_PLANT = "StartShaking";
    private const string INITIAL_ANIM = "Shaking";

    private Animator anim;
    private ParticleSystem seeds;

    protected override void Awake()
    {
        base.Awake();

        anim = GetComponentInChildren<Animator>();
        seeds = GetComponentInChildren<ParticleSystem>(true);
        CooldownFinished = true;

        StopAnimation();

        cost = OfficeButtons.PLANT_FOREST_COST;

        gameObject.SetActive(false); // Hide when play
    }

    public override void PlayItem()
    {
        if (CooldownFinished)
        {
            CooldownFinished = false;
            officeItems.StartCoroutine(officeItems.WaitForCooldown(this, cooldownTime));
            officeItems.StartCoroutine(officeItems.StartCountdown(this, cooldownTime));
        }
    }

    // Recharge the button
    public override void RestartCooldown()
    {
        officeItems.StartCoroutine(officeItems.WaitForCooldown(this, entryTime));
        officeItems.StartCoroutine(officeItems.StartCountdown(this, entryTime));
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.plantForestActive = false;
        gameObject.SetActive(false);
    }


    public override bool GetManualActivationBool()
    {
        return CooldownFinished;
    }

    //Get the cost of activating the button
    public override float GetCost()
    {
        // This overrides SpriteOfficeManager's zero-at-top-rating rule, so planting always costs
        // PLANT_FOREST_COST, which is 25000.
        return cost;
    }
}
