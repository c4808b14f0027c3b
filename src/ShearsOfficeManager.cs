/*
 * Shears action, derived directly from AbstractOfficeManager, which plays an Animator state and a
 * leaf particle effect when used. PlayItem acts only after the cooldown has finished, then starts
 * the cooldown and countdown coroutines on officeItems. StopAnimation clears the animator flag and
 * hides the particles, and DeactivateObject also clears OfficeButtons.shearsActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShearsOfficeManager : AbstractOfficeManager 
{
    private const string START_SHEARS = "StartShears";
    private const string INITIAL_ANIM = "ShearsInitial";

    private Animator anim;
    private ParticleSystem chopLeaves;

    protected override void Awake()
    {
        base.Awake();

        anim = GetComponent<Animator>();
        chopLeaves = GetComponentInChildren<ParticleSystem>(true);
        CooldownFinished = true;

        StopAnimation();

        gameObject.SetActive(false); // Hide when play
    }

    public override void PlayItem()
    {
        if (CooldownFinished)
        {
            anim.SetBool(START_SHEARS, true);
            // Layer -1 finds the state by name, and normalised time 0 makes every use start from
            // the first frame.
            anim.Play(INITIAL_ANIM, -1, 0f);
            chopLeaves.gameObject.SetActive(true);

            chopLeaves.Play();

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
        anim.SetBool(START_SHEARS, false);
        anim.StopPlayback();
        chopLeaves.gameObject.SetActive(false);
    }

    public override void DeactivateObject()
    {
        OfficeButtons.instance.shearsActive = false;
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
