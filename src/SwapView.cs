/*
 * Switches between the main menu and the in-game HUD. Time is paused while the menu shows, and
 * menus that were closed temporarily reopen on return. The static isGameView records which view is
 * current.
 */
using UnityEngine;

public class SwapView : MonoBehaviour{

    public static bool isGameView = false;
    
    [SerializeField]
    private GameObject mainMenu;
    [SerializeField]
    private GameObject HUDMenu;
    [SerializeField]
    private GameObject loadScreen;
    [SerializeField]
    private JustPauseTime justPauseTime;

	private void Start () {
        mainMenu.SetActive(true);
	}

    public void SwapToGameView(bool toGameView)
    {
        SFXManager.instance.PlayMenuButton();
        bool timeIsPaused = false;

        if (toGameView)
        {
            ScreenButtonEnabler.instance.EnableButtons(true);
            MenuTracker.instance.ReopenAllTempClosedMenus();
            // If reopened menus exist, time stays paused, and timeIsPaused skips the unpause
            // below.
            if (MenuTracker.instance.GetNumTempClosedMenus() > 0)
            {
                timeIsPaused = true;
                TimeController.instance.PauseTime(true);
            }
            justPauseTime.SetPlayUnderline();
        } else
        {
            ScreenButtonEnabler.instance.EnableButtons(false);
            MenuTracker.instance.TempCloseAllOpenMenus();
            //need to close tutorial tips
            YouCantAfford.instance.ClickOkay();
            AreYouSureDontAskAgain.instance.ClosePopup();
        }

        isGameView = toGameView;

        //only want to unpause time if it wasnt already paused when you went into the pause menu
        if(!timeIsPaused)
            TimeController.instance.PauseTime(!toGameView);

        // The load screen is hidden in both directions.
        loadScreen.SetActive(false);
        mainMenu.SetActive(!toGameView);

    }

}
