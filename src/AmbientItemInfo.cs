/*
 * A shop entry for a decoration item. Awake writes its price, as whole-number currency in Money's
 * culture, and its renown bonus into the labels. BuyItem charges the price, adds the renown and
 * spawns the prefab when the player can afford it; otherwise it opens the can't-afford popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmbientItemInfo : MonoBehaviour
{
    public AmbientItems itemType;

    [SerializeField] private GameObject itemPrefab;
    public float itemPrice;
    [SerializeField] private int renownBonus;

    [SerializeField] private Text itemPriceText;
    [SerializeField] private Text renownBonusText;

    private void Awake()
    {
        System.Globalization.CultureInfo culture = Money.instance.culture;
        itemPriceText.text = itemPrice.ToString("C0", culture);
        renownBonusText.text = renownBonus.ToString();
    }

    public void BuyItem()
    {
        if (Money.instance.CanAfford(itemPrice))
        {
            Money.instance.PayForConstruction(itemPrice);
            GameManager.instance.UpdateRenown(renownBonus);
            Instantiate(itemPrefab);
        }
        else
        {
            YouCantAfford.instance.OpenPopup();
        }
    }
}
