using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One review card in the wine review menu: the critic's name, the stars they gave and, for the
/// last critic only, a written review.
/// </summary>
public class CriticReview : MonoBehaviour
{
    [SerializeField] Text criticName;
    [SerializeField] GameObject starsParent;
    [SerializeField] Sprite emptyStarSprite;
    [SerializeField] Sprite halfStarSprite;
    [SerializeField] Sprite starSprite;
    [SerializeField] Text writtenReview;

    Image[] reviewStars;

    void Awake()
    {
        DoAwake();
    }

    /// <summary>
    /// Split out of Awake so InitReview can run it when the card is filled before its Awake.
    /// </summary>
    void DoAwake()
    {
        reviewStars = starsParent.GetComponentsInChildren<Image>(true);
    }

    /// <summary>
    /// Fills the card for a new tasting; the written review of an earlier tasting is hidden, so
    /// only AddWrittenReview shows one again.
    /// </summary>
    public void InitReview(float numReviewStars, string criticName)
    {
        if (reviewStars == null)
        {
            DoAwake();
        }

        this.criticName.text = criticName;
        SetStars(numReviewStars);

        writtenReview.text = string.Empty;
        writtenReview.gameObject.SetActive(false);
    }

    public void AddWrittenReview(string reviewText)
    {
        writtenReview.text = reviewText;
        writtenReview.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stars are cleared first; any fraction shows as a half star after the full ones, e.g. 3.5
    /// gives three full stars and a half star.
    /// </summary>
    void SetStars(float numReviewStars)
    {
        foreach (Image image in reviewStars)
        {
            image.sprite = emptyStarSprite;
        }

        int fullStars = (int)numReviewStars;
        for (int i = 0; i < fullStars; i++)
        {
            reviewStars[i].sprite = starSprite;
        }

        // Review stars are kept within 0 to 5, so at 5 there is no half and the index stays in
        // range of the five star images.
        bool hasHalfStar = numReviewStars - fullStars > 0;
        if (hasHalfStar)
        {
            reviewStars[fullStars].sprite = halfStarSprite;
        }
    }
}
