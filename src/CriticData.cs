using UnityEngine;

/// <summary>
/// One critic's settings and the star score they give a wine.
/// </summary>
[System.Serializable]
public struct CriticData
{
    private const float MAX_STARS = 5;
    private const int NUM_ZERO_CHAR_STARS = 2;
    public Sprite criticSprite;
    public string criticName;

    public int numCredibilityStars;
    [HideInInspector] public float numReviewStars;
    private int deviationsAllowed;

    /// <summary>
    /// More credible critics tolerate less deviation, e.g. 5 stars allow 1 and 1 star allows 5;
    /// values outside 1–5 allow none.
    /// </summary>
    public void SetDeviations()
    {
        switch (numCredibilityStars)
        {
            case 1:
                deviationsAllowed = 5;
                break;
            case 2:
                deviationsAllowed = 4;
                break;
            case 3:
                deviationsAllowed = 3;
                break;
            case 4:
                deviationsAllowed = 2;
                break;
            case 5:
                deviationsAllowed = 1;
                break;
            default:
                deviationsAllowed = 0;
                break;
        }
    }


    //VINTAGE ADDS A STAR
    //SCREWCAP ONLY AFFECTS DECENT CRITICS - REMOVES HALF A STAR
    //OVEREXPOSED DESTROYS WINES - REMOVES A STAR
    //FUNGAL ROT DESTROYS WINES - REMOVES A STAR
    //PESTICIDES DESTROYS WINES - REMOVES A STAR
    public void SetReviewStars(float totalDeviation, int numZeros, bool isScrewcap, bool isVintage, bool isOverexposed, bool hasFungalRot, bool canTastePesticide)
    {
        // Starts from 5 and loses one star per unit over the allowance, e.g. an allowance of 2
        // with a deviation of 3.5 gives 3.5 stars.
        if (numZeros == 0) //we want to minus from 5, so subtract the deviation from the number of deviations allowed to assign total stars
        {
            float delta = deviationsAllowed - totalDeviation;
            numReviewStars = MAX_STARS;

            if (delta < 0)
            {
                numReviewStars += delta; //deviations beyond the critic's limit
            }
        }
        else if (numZeros == 1)
        {
            numReviewStars = NUM_ZERO_CHAR_STARS;
        }
        else
        {
            numReviewStars = 0;
        }

        // Penalties apply before the vintage bonus, so a penalised wine can drop under 3.5 and
        // still gain the star.
        SetNegativesOnReviewStars(isScrewcap, isOverexposed, hasFungalRot, canTastePesticide);
        SetPositivesOnReviewStars(isVintage);
        // The result is clamped to 0–5.
        numReviewStars = Mathf.Clamp(numReviewStars, 0, MAX_STARS);
    }

    private void SetPositivesOnReviewStars(bool isVintage)
    {
        // Only wines below 3.5 gain the star, so a vintage can lift a score to at most 4.5.
        if (isVintage && (numReviewStars < 3.5f))
        {
            numReviewStars++;
        }
    }

    private void SetNegativesOnReviewStars(bool isScrewcap, bool isOverexposed, bool hasFungalRot, bool canTastePesticide)
    {
        // Only critics with 4 or 5 credibility stars penalise screwcaps.
        if (isScrewcap && numCredibilityStars > 3)
        {
            numReviewStars -= 0.5f;
        }
        if (isOverexposed)
        {
            numReviewStars--;
        }
        if (hasFungalRot)
        {
            numReviewStars--;
        }
        if (canTastePesticide)
        {
            numReviewStars--;
        }
    }



}
