/*
 * Keeps one WineTab selected: every tab is deselected, then the one at tabNum is selected.
 */
using UnityEngine;

public class TabSelector : MonoBehaviour
{

    private WineTab[] wineTabs;

    void Awake()
    {
        //not all are gameObject.SetActive(true);
        wineTabs = GetComponentsInChildren<WineTab>(true);
    }

    public void SelectTab(int tabNum)
    {

        foreach (WineTab tab in wineTabs)
        {
            tab.SelectTab(false);
        }
        // tabNum indexes tabs in hierarchy order; a value outside the array throws.
        wineTabs[tabNum].SelectTab(true);
    }

}
