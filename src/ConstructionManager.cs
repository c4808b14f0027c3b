/*
 * Singleton menu for picking a building to place on a plains tile. OpenMenu stores the tile, shows
 * the shared menu canvas, pauses time, slides the panel up and sets the build buttons. Build
 * checks affordability, adds the swiped building to the stored tile and closes. CloseMenu slides
 * down and hides the object only after the slide finishes.
 */
using System.Collections;
using UnityEngine;

public class ConstructionManager: AbstractMenu
{
    public static ConstructionManager instance;

    private CanvasGroup menuCanvasGroup;

    ScreenSwipeBuildings sSwipe;

    PlainsTile tile;    

    InteractableButton[] buildButtons;
    
    void Awake()
    {
        instance = this;
        menuCanvasGroup = GameObject.Find("MenuSystem").GetComponent<CanvasGroup>();
        vertSlider = GetComponent<UpDownSlider>();
        sSwipe = GetComponentInChildren<ScreenSwipeBuildings>();
        buildButtons = GetComponentsInChildren<InteractableButton>(true);
    }

    private void Start() {
        // Start runs after Awake, so the menu starts hidden with instance and cached references
        // already set.
        gameObject.SetActive(false);
    }


    public void OpenMenu(PlainsTile plainsTile)
    {
        gameObject.SetActive(true);
        // The tile must be stored before SetButtons and Build, since both use it.
        tile = plainsTile;
        menuCanvasGroup.alpha = 1;
        menuCanvasGroup.interactable = true;
        TimeController.instance.PauseTime(true);
        vertSlider.SlideUp();
        isOpen = true;
        SetButtons();
    }

    void SetButtons() {
        // Only the first button is toggled; it is disabled once the tile has a workers office.
        buildButtons[0].SetButtonInteractable(!tile.HasBuiltWorkersOffice());
    }


    public void Build() 
    {
        // The check uses the workers office initial cost.
        if (Money.instance.CanAfford(Money.WORKERS_OFFICE_INITIAL))
        {
            SFXManager.instance.PlayGameButton();
            BuildingInfo buildingInfo = sSwipe.GetCurrentBuildingInfo();
            PlainsBuildingTypes buildType = buildingInfo.buildingType;
            tile.AddBuilding(buildType);
            CloseMenu();
        }
        else
        {
            YouCantAfford.instance.OpenPopup();
        }
    }

    IEnumerator  WaitForEnd()
    {
        while (!vertSlider.SlideFinished)
            yield return null;

        // Hiding waits until the slide has finished so the slide-down plays fully.
        gameObject.SetActive(false);
    }

    public void CloseMenu()
    {
        vertSlider.SlideDown();
        isOpen = false;
        // The coroutine starts while the object is still active; WaitForEnd deactivates it later.
        StartCoroutine(WaitForEnd());
    }

}
