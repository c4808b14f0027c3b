/* Used by the OfficeButtons to allow them to activate and deactivate when required */

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hosts the timing coroutines. Managers start them on this component through their officeItems
/// field.
/// </summary>
public class OfficeItems : MonoBehaviour
{
    /// <summary>
    /// After cooldownTime the cooldown is marked finished. The button only returns to its normal
    /// colour if the manager allows manual activation, so a prepare-planting button stays grey
    /// during fruiting time.
    /// </summary>
    public IEnumerator WaitForCooldown(AbstractOfficeManager officeManager, float cooldownTime)
    {
        officeManager.startTime = Time.time;

        var button = officeManager.button;
        var colourBlock = officeManager.colourBlock;

        // Grey - time must expire before can move button again
        button.targetGraphic.color = colourBlock.disabledColor;

        yield return new WaitForSeconds(cooldownTime);

        officeManager.CooldownFinished = true;

        if (officeManager.GetManualActivationBool()) // Only if can move it manually
        {
            // Blue
            button.targetGraphic.color = colourBlock.normalColor;
        }

    }

    public IEnumerator StartCountdown(AbstractOfficeManager officeManager, float numSeconds)
    {
        while (!officeManager.CooldownFinished)
        {
            // Remaining seconds, read from the startTime that WaitForCooldown set when it was
            // started just before this. With startTime 100, numSeconds 30 and Time.time 110,
            // entryTime is 20, which RestartCooldown later uses as its duration.
            officeManager.entryTime = officeManager.startTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    public IEnumerator StartResearch(AbstractOfficeManager officeManager, float duration)
    {
        officeManager.researchStartTime = Time.time;
        officeManager.beingResearched = true;

        yield return new WaitForSeconds(duration);

        // Reveals the button before clearing beingResearched, which ends StartResearchCountdown on
        // its next frame.
        WorkersOfficeButton.instance.ActivateIcon(officeManager.actionType);

        officeManager.beingResearched = false;
        officeManager.finishedResearch = true;
    }

    public IEnumerator StartResearchCountdown(AbstractOfficeManager officeManager, float numSeconds)
    {
        while (officeManager.beingResearched)
        {
            officeManager.researchEntryTime = officeManager.researchStartTime - (Time.time - numSeconds);
            yield return null;
        }
    }

}
