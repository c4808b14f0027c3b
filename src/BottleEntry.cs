/*
 * Cellar row for a bottled wine: shows its name and a bottle sprite picked by bottle type, and
 * sends the wine and this entry to the tasting or market menu. SetSell swaps the organise button
 * for the sell button and reveals the star rating.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottleEntry : CellarEntry
{
    [SerializeField] Text bottleName;
    [SerializeField] Image bottleImage;
    [SerializeField] GameObject organiseButton;
    [SerializeField] GameObject sellButton;
    [SerializeField] Sprite purpleBottle;
    [SerializeField] Sprite greenBottle;
    [SerializeField] GameObject starsParent;
    [SerializeField] Sprite halfStarSprite;
    [SerializeField] Sprite starSprite;

    Image[] reviewStars;

    void Awake()
    {
        // Stars are collected before their parent is hidden, because GetComponentsInChildren
        // without true skips inactive children.
        reviewStars = starsParent.GetComponentsInChildren<Image>();
        starsParent.SetActive(false);
    }

    public void InitBottle()
    {
        bottleName.text = wine.wineName;
        // Every bottle type other than GreenBottle gets the purple sprite.
        Sprite bottle = (wine.bottleType == BottleTypes.GreenBottle) ? 
            greenBottle : purpleBottle;
        bottleImage.sprite = bottle;
    }

    public void OrganiseWineTasting()
    {
        WineTastingManager.instance.OpenMenu(wine, this);
    }

    public void SellWine()
    {
        WineMarketManager.instance.OpenMenu(wine, this);
    }

    public void SetSell()
    {
        organiseButton.SetActive(false);
        sellButton.SetActive(true);
        SetStars();
        starsParent.SetActive(true);
    }

    void SetStars()
    {
        float numStars = wine.numStars;
        // Example: 3.5 stars sets the first three images to full stars, and since the fraction is
        // above zero the fourth becomes a half star. Any fraction counts as a half, so 2.2 also
        // gives two and a half. The array must hold one more image than the full count whenever
        // there is a fraction.
        int numFullStars = (int)numStars;
        for (int i = 0; i < numFullStars; i++)
        {
            reviewStars[i].sprite = starSprite;
        }
        bool isHalfStar = (numStars - System.Math.Truncate(numStars) > 0);
        if (isHalfStar)
        {
            reviewStars[numFullStars].sprite = halfStarSprite;
        }
    }

    protected override void SetNumItems()
    {
        numItems.text = Localisation.instance.GetText("BottlesTitle") + ": " 
            + wine.numBottles;
    }

}
