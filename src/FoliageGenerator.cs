using UnityEngine;

/// <summary>
/// Shows one vine's foliage as leaf particles, more leaves at each stage, and drives its grapes:
/// they appear with the first leaves and fill out at optimal foliage.
/// </summary>
public class FoliageGenerator : MonoBehaviour {

    /// <summary>
    /// Leaves shown at None, Light, Optimal and Heavy; None still has the first sprouts.
    /// </summary>
    static readonly int[] LEAVES_PER_STAGE = { 10, 40, 80, 120 };

    [SerializeField]
    ParticleSystem leafParticles;
    [SerializeField]
    GrapeGenerator grapeGenerator;

    public float GetFoliageTime ()
    {
        return leafParticles.time;
    }

    public void SetFoliageTime (float foliageTime)
    {
        leafParticles.gameObject.SetActive(true);
        leafParticles.Simulate(foliageTime, true, true);
        leafParticles.Play();
    }

    public float GetGrapeTime ()
    {
        return grapeGenerator.GetGrapeTime();
    }

    public void SetGrapeTime (float grapeTime)
    {
        grapeGenerator.SetGrapeTime(grapeTime);
    }

    /// <summary>
    /// The start of a vine's year: sprouting leaves and no grapes yet.
    /// </summary>
    public void StartNoFoliageLeaves ()
    {
        grapeGenerator.RemoveGrapes();
        ShowLeaves(FoliageStages.None);
    }

    public void SetFoliageIncreasing (FoliageStages stage, bool isPurple)
    {
        ShowLeaves(stage);
        if (stage == FoliageStages.Light)
        {
            grapeGenerator.AddGrapesToVine(isPurple);
        }
        else if (stage == FoliageStages.Optimal)
        {
            grapeGenerator.ExpandGrapes();
        }
    }

    /// <summary>
    /// Below optimal foliage the grapes shrink back to their first size.
    /// </summary>
    public void SetFoliageDecreasing (FoliageStages stage)
    {
        ShowLeaves(stage);
        if (stage < FoliageStages.Optimal)
        {
            grapeGenerator.ReduceGrapes();
        }
    }

    /// <summary>
    /// Receives the stage before fertilising: grapes are added if there were none yet, then the vine
    /// jumps to heavy foliage with full grapes.
    /// </summary>
    public void Fertilise (FoliageStages stage, bool isPurple)
    {
        if (stage == FoliageStages.None)
        {
            grapeGenerator.AddGrapesToVine(isPurple);
        }
        grapeGenerator.ExpandGrapes();
        ShowLeaves(FoliageStages.Heavy);
    }

    /// <summary>
    /// Rebuilds the leaves and grapes of a stage at once, as after a load.
    /// </summary>
    public void ReactivateFoliage (FoliageStages stage, bool isPurple)
    {
        ShowLeaves(stage);
        if (stage >= FoliageStages.Light)
        {
            grapeGenerator.AddGrapesToVine(isPurple);
        }
        if (stage >= FoliageStages.Optimal)
        {
            grapeGenerator.ExpandGrapes();
        }
    }

    public void RemoveAll ()
    {
        leafParticles.Stop();
        leafParticles.gameObject.SetActive(false);
        grapeGenerator.RemoveGrapes();
    }

    void ShowLeaves (FoliageStages stage)
    {
        leafParticles.gameObject.SetActive(true);
        var main = leafParticles.main;
        main.maxParticles = LEAVES_PER_STAGE[(int)stage];
        leafParticles.Play();
    }
}
