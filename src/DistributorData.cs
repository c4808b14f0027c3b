using System;
using UnityEngine;

/// <summary>
/// Which distributor a market row stands for and how good the chateau's relationship with it is,
/// from 0 to 5 stars. A struct, like CriticData, so each row holds its own copy.
/// </summary>
[Serializable]
public struct DistributorData
{
    private const int MIN_RATING = 0;
    private const int MAX_RATING = 5;

    public Distributors distributor;
    [SerializeField] private int relationshipRating;

    /// <summary>
    /// Kept within 0 to 5, e.g. setting 7 gives 5 and setting -1 gives 0.
    /// </summary>
    public int RelationshipRating
    {
        get
        {
            return relationshipRating;
        }
        set
        {
            relationshipRating = Mathf.Clamp(value, MIN_RATING, MAX_RATING);
        }
    }
}
