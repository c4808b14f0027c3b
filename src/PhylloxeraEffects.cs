/*
 * Tracks phylloxera on one vine across yearly checks: infection, years infected, death and
 * immunity. Each CheckForPestEffects call sets infection chances from neighbouring infections and
 * death chances from treatment. It then either grants immunity, for sandy soil with good
 * irrigation, or rolls for death from the years infected so far and then rolls for infection,
 * which extends or resets that count. GetPercentChanceOfDeath reports the current death chance for
 * display.
 */
using UnityEngine;

[System.Serializable]
public class PhylloxeraEffects
{
    float phylloxeraChanceLow;
    float phylloxeraChanceMid = 0.25f;
    float phylloxeraChanceHigh = 0.5f;

    float phylloxeraVineDeathLow = 0.1f;
    float phylloxeraVineDeathMid = 0.25f;
    float phylloxeraVineDeathHigh = 0.75f;

    public bool hasPhylloxera;
    public int yearsInfectedPhylloxera;
    public bool isDead;
    public bool isImmune;
    bool isSandySoil;

    public PhylloxeraEffects() { }
    public PhylloxeraEffects(bool isSandySoil) { this.isSandySoil = isSandySoil; }

    public void Reset()
    {
        hasPhylloxera = false;
        yearsInfectedPhylloxera = 0;
        isDead = false;
    }

    public void CheckForPestEffects(int vineAge, bool neighbouringInfections, bool isTreated, bool isWellIrrigated)
    {
        // These chances are recomputed on every check, so the field initialisers matter only
        // before the first call.
        phylloxeraChanceLow = neighbouringInfections ? 0.1f : 0;
        phylloxeraChanceMid = neighbouringInfections ? 0.5f : 0.25f;
        phylloxeraChanceHigh = neighbouringInfections ? 1 : 0.5f;

        phylloxeraVineDeathLow = isTreated ? 0.05f : 0.1f;
        phylloxeraVineDeathMid = isTreated ? 0.15f : 0.25f;
        phylloxeraVineDeathHigh = isTreated ? 0.3f : 0.75f;

        // Sandy soil together with good irrigation gives immunity and clears the infection and
        // its count, and no death roll is made.
        if (isWellIrrigated && isSandySoil)
        {
            isImmune = true;
            hasPhylloxera = false;
            yearsInfectedPhylloxera = 0;
        }
        else
        {
            // Death is rolled before this year's infection roll, so it uses last year's count. A
            // vine first infected this year cannot die until the next check.
            CheckForVineDeath();
            CheckForPhylloxera(vineAge, isWellIrrigated);
        }
    }

    void CheckForPhylloxera(int vineAge, bool isWellIrrigated)
    {
        if (HasPhylloxera(vineAge, isWellIrrigated))
        {
            hasPhylloxera = true;
            yearsInfectedPhylloxera++;
        }
        else
        {
            hasPhylloxera = false;
            yearsInfectedPhylloxera = 0;
        }
    }

    bool HasPhylloxera(int vineAge, bool isWellIrrigated)
    {
        // Well-irrigated vines are immune up to age 50 and sandy-soil vines up to 70, with a flat
        // 25% chance after that. Other vines use age bands: 0–5 low, 6–30 mid, 31 and over high. A
        // 40-year-old vine with infected neighbours rolls against 1, so it is always infected.
        float rand = UnityEngine.Random.value;
        bool hasPhyl = false;

        if (isWellIrrigated)
        {
            if (vineAge <= 50)
            {
                isImmune = true;
            }
            else
            {
                isImmune = false;
                hasPhyl = rand < 0.25f;
            }
        }
        else if (isSandySoil)
        {
            if (vineAge <= 70)
            {
                isImmune = true;
            }
            else
            {
                isImmune = false;
                hasPhyl = rand < 0.25f;
            }
        }
        else
        {
            hasPhyl = (vineAge <= 5 && rand < phylloxeraChanceLow
                           || (vineAge >= 6 && vineAge <= 30 && rand <= phylloxeraChanceMid)
                           || (vineAge >= 31 && rand <= phylloxeraChanceHigh));
        }
        return hasPhyl;
    }

    void CheckForVineDeath()
    {
        float rand = UnityEngine.Random.value;
        // Death chance by years infected: 1–3 low, 4–6 mid, 7 and over high. An untreated vine in
        // its fifth infected year dies when rand is below 0.25. Nothing here clears isDead; Reset
        // does.
        if (yearsInfectedPhylloxera >= 1 && yearsInfectedPhylloxera <= 3 && rand < phylloxeraVineDeathLow
            || (yearsInfectedPhylloxera >= 4 && yearsInfectedPhylloxera <= 6 && rand < phylloxeraVineDeathMid)
            || (yearsInfectedPhylloxera >= 7 && rand < phylloxeraVineDeathHigh))
        {
            isDead = true;
        }
    }

    public string GetPercentChanceOfDeath()
    {
        float percentChanceOfDeath = 0;
        if (yearsInfectedPhylloxera >= 1 && yearsInfectedPhylloxera <= 3)
        {
            percentChanceOfDeath = 100 * phylloxeraVineDeathLow;
        }
        else if (yearsInfectedPhylloxera >= 4 && yearsInfectedPhylloxera <= 6)
        {
            percentChanceOfDeath = 100 * phylloxeraVineDeathMid;
        }
        else if (yearsInfectedPhylloxera >= 7)
        {
            percentChanceOfDeath = 100 * phylloxeraVineDeathHigh;
        }

        // Uses the chances from the last CheckForPestEffects, with no decimals: an untreated vine
        // at 4–6 years gives "25", and zero years gives "0".
        return percentChanceOfDeath.ToString("F0");
    }
}
