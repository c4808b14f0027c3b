/*
 * Shows one screen at a time from a serialized array, stepping forward or back by one and
 * switching the up and down buttons' interactable state so the index stays inside the array. Reset
 * runs on every enable, hides the visible screen and returns to index 0. It reads numScreens,
 * which Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

// Used for navigating bewteen screens
public class ScreenSwipe : MonoBehaviour
{
    public Button upButton;
    public Button downButton;
    [SerializeField]
    protected GameObject[] screens;
    /// <summary>
    /// Index of the visible screen in screens.
    /// </summary>
    protected int currentScreen;
    private int numScreens;

    protected virtual void Awake()
    {
        currentScreen = 0;
        downButton.interactable = false;
        numScreens = screens.Length;
        if (numScreens == 1)
        {
            upButton.interactable = false;
        }
    }

    protected virtual void OnEnable()
    {
        Reset();
    }

    public void GoToNextLevelScreen()
    {
        if (currentScreen == 0)
        {
            downButton.interactable = true;
        }
        // Moving onto the last screen disables up; with 3 screens, leaving index 1 lands on index
        // 2.
        if (currentScreen == numScreens - 2)
        {
            upButton.interactable = false;
        }
        screens[currentScreen].SetActive(false);
        currentScreen = currentScreen + 1;
        screens[currentScreen].SetActive(true);
    }

    public void GoToPreviousLevelScreen()
    {
        if (currentScreen == 1)
        {
            downButton.interactable = false;
        }
        if (currentScreen == numScreens - 1)
        {
            upButton.interactable = true;
        }
        screens[currentScreen].SetActive(false);
        currentScreen = currentScreen - 1;
        screens[currentScreen].SetActive(true);
    }

    public void Reset()
    {
        downButton.interactable = false;
        upButton.interactable = (numScreens == 1) ? false : true;
        // Hides the screen left showing; on first enable that is index 0 itself, hidden and then
        // shown again.
        screens[currentScreen].SetActive(false);
        currentScreen = 0;
        screens[currentScreen].SetActive(true);
    }

    public GameObject GetCurrentScreen()
    {
        return screens[currentScreen];
    }

}
