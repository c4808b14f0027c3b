/*
 * Clear-forest office icon. Awake sets the clear-forest cost and hides the icon. PlayItem starts
 * the cooldown and countdown coroutines only while no cooldown is running, and DeactivateObject
 * clears OfficeButtons.clearForestActive.
 */
using UnityEngine;

public class ClearForestOfficeManager : SpriteOfficeManager
{
    const string START_AXE = "StartSwing";
    const string INITIAL_ANIM = "Swing";

    Animator anim;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponentInChildren<Animator>();
        StopAnimation();
        cost = OfficeButtons.CLEAR_FOREST_COST;
        // The icon is hidden only after base.Awake and the lookups above, so its references are
        // cached even though it starts inactive.
        gameObject.SetActive(false);
    }

    public override void PlayItem()
    {
        if (CooldownFinished)
        {
            // The flag is cleared before the coroutines start, so a second click during the
            // cooldown falls through and starts nothing.
            CooldownFinished = false;
            officeItems.StartCoroutine(officeItems.WaitForCooldown(this, cooldownTime));
            officeItems.StartCoroutine(officeItems.StartCountdown(this, cooldownTime));
        }
    }

    public override void RestartCooldown()
    {
        // After a load, the cooldown resumes from entryTime rather than the full cooldownTime.
        officeItems.StartCoroutine(officeItems.WaitForCooldown(this, entryTime));
        officeItems.StartCoroutine(officeItems.StartCountdown(this, entryTime));
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.clearForestActive = false;
        gameObject.SetActive(false);
    }

    public override bool GetManualActivationBool()
    {
        return CooldownFinished;
    }

    public override float GetCost()
    {
        return cost;
    }
}
