/*
 * Holds four integer wine traits and compares two sets of them. Subtracting one set from another
 * gives a per-trait difference, which can be scored as the sum of absolute differences or as the
 * number of traits that match exactly. UpdateAll adds to acidity, sweetness and tannins, then
 * derives body as their rounded mean and clamps all four to 0..10.
 */
using UnityEngine;

[System.Serializable]
public class Characteristics
{
    public int acidity;
    public int sweetness;
    public int tannins;
    public int body;

    public Characteristics() { }

    public Characteristics(int acidity, int sweetness, int tannins, int body)
    {
        this.acidity = acidity;
        this.sweetness = sweetness;
        this.tannins = tannins;
        this.body = body;
    }

    /// <summary>
    /// Returns a new all-zero instance on each access, so a caller can change it without affecting
    /// anyone else.
    /// </summary>
    public static Characteristics Zero
    {
        get
        {
            return new Characteristics();
        }
    }

    // subtraction of characteristics
    public static Characteristics operator -(Characteristics a, Characteristics b)
    {
        return new Characteristics
        {
            acidity = a.acidity - b.acidity,
            sweetness = a.sweetness - b.sweetness,
            tannins = a.tannins - b.tannins,
            body = a.body - b.body,
        };
    }

    // total numerical difference
    public static float GetTotalDeviation(Characteristics diff)
    {
        // Signs are dropped, so overshooting and undershooting count the same. A difference of (2,
        // -1, 0, 3) gives 2 + 1 + 0 + 3 = 6.
        return Mathf.Abs(diff.acidity) + Mathf.Abs(diff.sweetness) + Mathf.Abs(diff.tannins) + Mathf.Abs(diff.body);
    }

    public static int GetZeros(Characteristics diffChars)
    {
        // count to see how many characteristics match perfectly
        int zeroCount = 0;
        if (diffChars.acidity == 0) zeroCount++;
        if (diffChars.sweetness == 0) zeroCount++;
        if (diffChars.tannins == 0) zeroCount++;
        if (diffChars.body == 0) zeroCount++;

        return zeroCount;
    }

    public void UpdateAll(int addAcidity, int addSweetness, int addTannins, int addBody)
    {
        acidity += addAcidity;
        sweetness += addSweetness;
        tannins += addTannins;

        UpdateAndClamp();
    }

    public void UpdateAndClamp()
    {
        // Body is computed from the unclamped traits and then clamped with them. Acidity 12,
        // sweetness 10 and tannins 10 give body 11, and ClampAll turns all four into 10.
        body = GetBody();
        ClampAll();
    }

    public void ClampAll()
    {
        acidity  = Mathf.Clamp(acidity, 0, 10);
        sweetness = Mathf.Clamp(sweetness, 0, 10);
        tannins = Mathf.Clamp(tannins, 0, 10);
        body = Mathf.Clamp(body, 0, 10);
    }

    int GetBody()
    {
        double bodyAvg = ((double)acidity + (double)sweetness + (double)tannins) / 3d;
        // The mean is rounded to the nearest whole number. (3 + 4 + 4) / 3 = 3.67 gives 4, and (3
        // + 3 + 4) / 3 = 3.33 gives 3.
        return (int)System.Math.Round(bodyAvg, 0, System.MidpointRounding.AwayFromZero);
    }
}
