/*
 * Shared behaviour for sprite office actions. PlayItem starts the cooldown and countdown
 * coroutines once the previous cooldown has finished. RestartCooldown resumes using the remaining
 * entryTime, and manual activation follows CooldownFinished.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteOfficeManager : AbstractOfficeManager {

    protected override void Awake()
    {
        base.Awake();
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

    public override void RestartCooldown()
    {
        officeItems.StartCoroutine(officeItems.WaitForCooldown(this, entryTime));
        officeItems.StartCoroutine(officeItems.StartCountdown(this, entryTime));
    }

    public override void StopAnimation()
    {
    }

    public override void DeactivateObject()
    {
    }

    public override bool GetManualActivationBool()
    {
        return CooldownFinished;
    }

    public override float GetCost()
    {
        // Costs drop to zero once WineMarketManager.IsFerreRatingMax is true. Otherwise trim
        // foliage, for example, costs 3000.
        return WineMarketManager.instance.IsFerreRatingMax() ? 0 : cost;
    }
}
