/*
 * Base component for an office action icon. Subclasses supply the cooldown, cost, activation and
 * animation behaviour. Awake caches the main camera, the button's colour block and the parent
 * OfficeItems, so it must run before any research or tint call. Timed work is not run here: it is
 * handed to coroutines started on OfficeItems, which receive this instance.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AbstractOfficeManager : MonoBehaviour
{
    public ActionTypes actionType;
    public bool CooldownFinished { get; set; }

    public Button button;
    Camera mainCam;

    public float cooldownTime = 2f;

    [HideInInspector]
    public ColorBlock colourBlock;
    [HideInInspector]
    public float entryTime;
    [HideInInspector]
    public float startTime;

    [HideInInspector]
    public bool beingResearched = false;
    [HideInInspector]
    public float researchEntryTime;
    [HideInInspector]
    public float researchStartTime;
    [HideInInspector]
    public bool finishedResearch = false;


    [SerializeField] float actionDuration;
    [HideInInspector]
    public bool manuallyActivated = true;

    protected OfficeItems officeItems;
    protected float cost;

    public abstract bool GetManualActivationBool();
    public abstract void RestartCooldown();
    public abstract void DeactivateObject();
    public abstract void PlayItem();
    public abstract void StopAnimation();
    public abstract float GetCost();

    public float GetActionDuration() => actionDuration;

    protected virtual void Awake()
    {
        mainCam = Camera.main;
        colourBlock = button.colors;
        officeItems = GetComponentInParent<OfficeItems>();
        CooldownFinished = true;
    }

    public void ResearchAction(float duration)
    {
        // Duration is given in months and is scaled by TimeController.MONTH, so a duration of 2
        // gives 2 * MONTH. The same time is passed to both coroutines.
        var time = duration * TimeController.MONTH;

        // start the research and its countdown
        officeItems.StartCoroutine(officeItems.StartResearch(this, time));
        officeItems.StartCoroutine(officeItems.StartResearchCountdown(this, time));
    }

    public void RestartResearch()
    {
        // On resume, researchEntryTime is used in place of a full duration, so the timer continues
        // from the stored value.
        if (beingResearched)
        {
            officeItems.StartCoroutine(officeItems.StartResearch(this, researchEntryTime));
            officeItems.StartCoroutine(officeItems.StartResearchCountdown(this, researchEntryTime));
        }

        // Research that is either running or already done is registered with WorkersOfficeManager.
        // Research in neither state is not registered.
        if (beingResearched || finishedResearch)            
            WorkersOfficeManager.instance.SetResearch(this.actionType);
    }

    protected virtual void Update()
    {
        //position the look at object at the mouse position in (z = 10x)
        var mousePos = Input.mousePosition;
        // A screen point with z of 0 maps to the camera itself, so the icon is placed 10 world
        // units in front of the camera.
        mousePos.z = 10f;
        transform.position = mainCam.ScreenToWorldPoint(mousePos);
        // The icon takes the camera's forward and up axes, so it always faces the viewer flat.
        transform.LookAt(transform.position + mainCam.transform.rotation * Vector3.forward, mainCam.transform.rotation * Vector3.up);
    }

    public void ManuallyActivateButton()
    {
        // The subclass decides the state. The button is tinted with normalColor when it is true
        // and disabledColor when it is false, and manuallyActivated mirrors the same value.
        bool activate = GetManualActivationBool();
        button.targetGraphic.color = activate ? colourBlock.normalColor : colourBlock.disabledColor;
        manuallyActivated = activate;
    }

    public void ClickedIcon(bool activate)
    {
        gameObject.SetActive(activate);
    }
}
