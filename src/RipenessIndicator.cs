/*
 * Places indicators, looked up by grape type, into a column of UI sections ordered by ripeness,
 * and raises static events when an indicator is created or moved. Awake registers this object as
 * the static instance. Indicators are parented under sections[ripeness - 1], so ripeness must lie
 * between 1 and the number of direct children. LoadIndicators rebuilds the set from saved data
 * without raising events, while AddIndicatorAndUpdate and MoveIndicator notify listeners with the
 * indicator's data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RipenessIndicator : MonoBehaviour
{
    public static RipenessIndicator instance;

    [SerializeField] private Indicator indicatorPrefab;
    [HideInInspector] public List<Indicator> indicators = new List<Indicator>();
    private float rectHeight;
    private float section;
    private List<GameObject> sections = new List<GameObject>();

    public delegate void IndicatorCreated(IndicatorData data);
    public static event IndicatorCreated OnIndicatorCreated;
    public delegate void IndicatorMoved(IndicatorData data);
    public static event IndicatorMoved OnIndicatorMoved;

    void Awake()
    {
        instance = this;

        foreach(Transform child in transform)
        {
            // GetComponentInChildren checks the child itself before its descendants, so the layout
            // group may sit on the child or below it.
            sections.Add(child.GetComponentInChildren<HorizontalLayoutGroup>().gameObject);
        }
        // After reversal, the last child in hierarchy order becomes index 0, the section for
        // ripeness 1.
        sections.Reverse();
    }

    public void LoadIndicators(List<IndicatorData> savedData)
    {
        foreach (Indicator indicator in indicators)
        {
            // Destroy takes effect later in the frame, but Clear drops the references at once, so
            // the reloaded indicators start from an empty list.
            Destroy(indicator.gameObject);
        }
        indicators.Clear();

        foreach (IndicatorData data in savedData)
        {
            AddIndicator(data.grapeType, data.ripeness);
        }
    }

    Indicator AddIndicator(GrapeTypes type, int ripeness = 1)
    {
        Indicator newIndicator = Instantiate(indicatorPrefab);
        newIndicator.data.grapeType = type;
        newIndicator.data.ripeness = ripeness;
        newIndicator.SetInitials();
        // Ripeness 1 maps to sections[0]. A ripeness of 0, or one above the section count, is
        // outside the list and throws.
        newIndicator.transform.SetParent(sections[ripeness-1].transform);
        indicators.Add(newIndicator);

        return newIndicator;
    }

    public void AddIndicatorAndUpdate(GrapeTypes type)
    {
        Indicator newInd = AddIndicator(type);

        if (OnIndicatorCreated != null)
        {
            OnIndicatorCreated(newInd.data);
        }
    }

    public void MoveIndicator(GrapeTypes type, int newRipeness)
    {
        // Only the first indicator of that type is moved, and the type must already have an
        // indicator for the next line to work.
        Indicator moved = indicators.Find(x => x.data.grapeType == type);
        moved.data.ripeness = newRipeness;

        moved.transform.SetParent(sections[moved.data.ripeness-1].transform);
        if (OnIndicatorMoved != null)
        {
            OnIndicatorMoved(moved.data);
        }
    }

    /// <summary>
    /// Parents every indicator under the first section, the one for ripeness 1, and raises no
    /// OnIndicatorMoved event.
    /// </summary>
    public void ResetIndicators()
    {
        foreach(Indicator ind in indicators)
        {
            IndicatorData data = ind.data;
            data.ripeness = 1;
            ind.transform.SetParent(sections[data.ripeness-1].transform);
        }
    }
}
