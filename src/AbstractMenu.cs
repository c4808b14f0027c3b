using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for slide-in menus that can be hidden and shown again around saving and loading.
/// </summary>
public abstract class AbstractMenu : MonoBehaviour
{
    protected UpDownSlider vertSlider;
    public bool isOpen = false; //from the player's perspective - they don't know that these are temporarily closed
    public bool reopenAfterSave = false;

    public void ReopenTempClose()
    {
        gameObject.SetActive(true);
        vertSlider.SlideUp();
    }


    //INTEND FOR ONLY WHEN SAVING & LOADING
    public void TempClose()
    {
        // Keeps the game paused while it is temporarily hidden.
        vertSlider.SlideDownKeepPause();
    }
}
