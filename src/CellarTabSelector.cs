/*
 * Keeps one cellar tab selected: every child CellarTab, inactive ones included, is deselected,
 * then the tab at the given index is selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CellarTabSelector : MonoBehaviour
{
    private CellarTab[] cellarTabs;


    private void Awake()
    {
       cellarTabs = GetComponentsInChildren<CellarTab>(true);
    }

    public void SelectTab(int tabNum)
    {
        // Looks the tabs up again here in case SelectTab runs before Awake has filled the array.
        if (cellarTabs == null)
        {
            cellarTabs = GetComponentsInChildren<CellarTab>(true);
        }

        Array.ForEach(cellarTabs, tab => tab.SelectTab(false));
        cellarTabs[tabNum].SelectTab(true);
    }
}
