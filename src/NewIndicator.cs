using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One varietal's marker on the ripeness bar: its initials, a dot at its ripeness and the share of
/// yield lost to fruit flies.
/// </summary>
public class NewIndicator : MonoBehaviour
{
    const string INITIAL_ID = "Initial";

    [HideInInspector]
    public IndicatorData data = new IndicatorData();

    [SerializeField] private Text initials;
    /// <summary>
    /// One dot per ripeness step, from 1 to 10.
    /// </summary>
    [SerializeField] private List<GameObject> dots;
    [SerializeField] private GameObject fruitFlyWarning;
    [SerializeField] private Text yieldLossText;

    public void Init(GrapeTypes grapeType)
    {
        data.grapeType = grapeType;
        initials.text = Localisation.instance.GetText(grapeType + INITIAL_ID);
        MoveDot(1);
        fruitFlyWarning.SetActive(false);
    }

    public void MoveDot(int ripeness)
    {
        data.ripeness = ripeness;
        for (int i = 0; i < dots.Count; i++)
        {
            dots[i].SetActive(i == ripeness - 1);
        }
    }

    /// <summary>
    /// Hides the indicator; its data stays until the next Init.
    /// </summary>
    public void Reset()
    {
        MoveDot(1);
        gameObject.SetActive(false);
    }

    public void UpdateYieldEffects()
    {
        float yieldKept = GameManager.instance.GetFruitflyYieldAmount(data.grapeType);
        fruitFlyWarning.SetActive(yieldKept < 1);
        yieldLossText.text = "-" + ((1 - yieldKept) * 100).ToString("F0") + "%";
    }
}
