using System.Collections;
using UnityEngine;

/// <summary>
/// The workers office menu: one research card per worker action; reached through the static
/// instance.
/// </summary>
public class WorkersOfficeManager : AbstractMenu
{
    public static WorkersOfficeManager instance;

    private CanvasGroup menuCanvasGroup;
    private SetActionInfo[] actionInfos;

    void Awake()
    {
        instance = this;
        reopenAfterSave = true;
        menuCanvasGroup = GameObject.Find("MenuSystem").GetComponent<CanvasGroup>();
        vertSlider = GetComponent<UpDownSlider>();
        // Cards on inactive pages are collected too.
        actionInfos = GetComponentsInChildren<SetActionInfo>(true);
    }

    private void Start()
    {
        // Stays hidden until the office is clicked.
        gameObject.SetActive(false);
    }

    public void OpenMenu()
    {
        gameObject.SetActive(true);
        menuCanvasGroup.alpha = 1;
        menuCanvasGroup.interactable = true;
        TimeController.instance.PauseTime(true);
        vertSlider.SlideUp();
        isOpen = true;
        foreach (SetActionInfo actionInfo in actionInfos)
        {
            actionInfo.Reset();
        }
    }

    /// <summary>
    /// Marks the card of a started or finished research as done, without charging again.
    /// </summary>
    public void SetResearch(ActionTypes actionType)
    {
        foreach (SetActionInfo actionInfo in actionInfos)
        {
            if (actionInfo.GetActionType() == actionType)
            {
                actionInfo.SetResearch();
            }
        }
    }

    IEnumerator WaitForEnd()
    {
        while (!vertSlider.SlideFinished)
            yield return null;

        gameObject.SetActive(false);
    }

    public void CloseMenu()
    {
        SFXManager.instance.PlayMenuButton();
        vertSlider.SlideDown();
        isOpen = false;
        StartCoroutine(WaitForEnd());
    }
}
