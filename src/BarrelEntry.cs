/*
 * Cellar row for a wine still in barrels: it shows translated grape and barrel names and the
 * barrel count, and its bottle button opens the bottling menu for that wine. Text ids are enum
 * names with "Name" or "Barrel" appended.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarrelEntry : CellarEntry
{
    [SerializeField] SetTranslatedText wineTypeText;
    [SerializeField] SetTranslatedText barrelTypeText;
    [SerializeField] Button bottleButton;

    public void InitBarrel()
    {
        wineTypeText.id = wine.grapeType.ToString() + "Name";
        wineTypeText.DynamicSetText(true);
        barrelTypeText.id = wine.barrelType.ToString() + "Barrel";
        barrelTypeText.DynamicSetText(false);
    }

    public void BottleWine()
    {
        BottlingManager.instance.OpenMenu(wine);
    }

    public void EnableBottleButton(bool enable)
    {
        bottleButton.interactable = enable;
    }

    protected override void SetNumItems()
    {
        // Example: a wine with 4 barrels shows the "BarrelsTitle" text followed by ": 4".
        numItems.text = Localisation.instance.GetText("BarrelsTitle") + ": " 
            + wine.numBarrels;
    }

}
