/*
 * Keeps up to three grape-ripeness indicators on screen, taken in left, central, right order from
 * a serialized list. A slot counts as in use while its GameObject is active in the hierarchy.
 * Adding a grape fills the central slot first, then left, then right. Lookups by grape type only
 * consider active slots. Awake must run before any other call, since it assigns the three slot
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewRipenessIndicator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static NewRipenessIndicator instance;

    [SerializeField]
    private List<NewIndicator> indicators;

    private NewIndicator leftIndicator;
    private NewIndicator centralIndicator;
    private NewIndicator rightIndicator;

    private void Awake()
    {
        instance = this;

        // The list must hold at least three entries, and their order fixes which one is left,
        // central and right.
        leftIndicator = indicators[0];
        centralIndicator = indicators[1];
        rightIndicator = indicators[2];

    }

    private void Start()
    {
        ResetIndicators();
    }

    private void ResetIndicators()
    {
        leftIndicator.Reset();
        centralIndicator.Reset();
        rightIndicator.Reset();
    }

    public void Reset()
    {
        ResetIndicators();
    }

    public void AddIndicatorAndUpdate(GrapeTypes grapeType)
    {
        NewIndicator nextAvail = GetIndicator();
        nextAvail.gameObject.SetActive(true);
        nextAvail.Init(grapeType);
    }


    private NewIndicator GetIndicator()
    {
        // Free slots are taken central first, then left, then right. When all three are active,
        // the right slot is returned again and Init re-runs on it with the new type.
        if (!centralIndicator.gameObject.activeInHierarchy)
            return centralIndicator;
        else if (!leftIndicator.gameObject.activeInHierarchy)
        {
            return leftIndicator;
        }
        else
            return rightIndicator;
    }

    public void MoveIndicator(GrapeTypes type, int newRipeness) {
        // Find returns the first active match in list order, or null when none matches, in which
        // case nothing moves.
        NewIndicator thisIndicator = indicators.Find(x => x.data.grapeType == type && x.gameObject.activeInHierarchy);
        if(thisIndicator != null)
            thisIndicator.MoveDot(newRipeness);
    }

    public void Harvest(){

        // Harvest sets every dot to 1, whether or not its slot is active.
        leftIndicator.MoveDot(1);
        centralIndicator.MoveDot(1);
        rightIndicator.MoveDot(1);

    }

    public void UpdateYieldEffects()
    {
        if (leftIndicator.gameObject.activeInHierarchy)
            leftIndicator.UpdateYieldEffects();

        if (centralIndicator.gameObject.activeInHierarchy)
            centralIndicator.UpdateYieldEffects();

        if (rightIndicator.gameObject.activeInHierarchy)
            rightIndicator.UpdateYieldEffects();
    }


    public void RemoveVarietalIndicator(GrapeTypes grapeType)
    {
        // An active indicator of this grape type must exist; otherwise Find yields null and the
        // Reset call fails.
        NewIndicator thisIndicator = indicators.Find(x => x.data.grapeType == grapeType && x.gameObject.activeInHierarchy);
        thisIndicator.Reset();
    }

    public List<IndicatorData> GetAllIndicatorData()
    {
        // Entries come out in left, central, right order, not in the order the grapes were added.
        List<IndicatorData> data = new List<IndicatorData>();
        
        if (leftIndicator.gameObject.activeInHierarchy)
        {
            data.Add(leftIndicator.data);
            print("adding left");
            
        }

        if (centralIndicator.gameObject.activeInHierarchy)
        {
            data.Add(centralIndicator.data);
            print("adding central");
            

        }

        if (rightIndicator.gameObject.activeInHierarchy)
        {
            data.Add(rightIndicator.data);
            print("adding right");       
        }

        print("centralIndicator data grape: "+ centralIndicator.data.grapeType);
        print("leftIndicator data grape: " + leftIndicator.data.grapeType);
        print("rightIndicator data grape: " + rightIndicator.data.grapeType);

        return data;
    }
}
