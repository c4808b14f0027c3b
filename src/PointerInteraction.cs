/*
 * Takes EventSystem clicks on this object and raises per-instance single and double left-click
 * events that carry the PointerEventData. Each left click records its time and starts a 0.25
 * second wait. If a double click is detected meanwhile, the doubleClickDetected flag, which the
 * click handler and the waits share, suppresses the single-click event. Clicks from any pointer id
 * other than the left mouse button are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerInteraction : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Unity's EventSystem reports the left mouse button as pointer id -1 and the right as -2.
    /// </summary>
    private const int LEFT_MOUSE_BUTTON = -1;
    private const int RIGHT_MOUSE_BUTTON = -2;
    private float clickTime;
    private bool doubleClickDetected;
    private float doubleClickTimeLimit = 0.25f;

    public delegate void SingleLeftClick(PointerEventData eventData);
    public event SingleLeftClick OnSingleLeftClick;
    public delegate void DoubleLeftClick(PointerEventData eventData);
    public event DoubleLeftClick OnDoubleLeftClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        switch(eventData.pointerId)
        {
            case LEFT_MOUSE_BUTTON:
                ClickedLeft(eventData);
                break;
        }
    }

    void ClickedLeft(PointerEventData eventData)
    {
        // The field starts at 0, so the first click measures from time zero and normally exceeds
        // the limit.
        float timeSinceLastClick = eventData.clickTime - clickTime;

        // For example, clicks at 1.00 s and 1.20 s give 0.20 < 0.25 with clickCount 2, so this is
        // a double click.
        if (eventData.clickCount == 2 && timeSinceLastClick < doubleClickTimeLimit)
        {
            DoubleClick(eventData);
            doubleClickDetected = true;
        }
        else if (timeSinceLastClick > doubleClickTimeLimit)
        {
            // The flag is cleared only by a later click more than 0.25 s after the previous one.
            doubleClickDetected = false;
        }
        clickTime = eventData.clickTime;

        // Every left click starts its own wait, including the second click of a pair. Both waits
        // read the flag afterwards, so a detected double suppresses the single event from both
        // clicks.
        StartCoroutine(WaitForClick(timeSinceLastClick, eventData));
    }

    IEnumerator WaitForClick(float interval, PointerEventData eventData)
    {
        yield return new WaitForSeconds(doubleClickTimeLimit);

        if (!doubleClickDetected)
        {
            SingleClick(eventData);
        }
    }

    void SingleClick(PointerEventData eventData)
    {
        print("Single left click");
        if (OnSingleLeftClick != null)
        {
            OnSingleLeftClick(eventData);
        }
    }

    void DoubleClick(PointerEventData eventData)
    {
        print("Single double click");
        if (OnDoubleLeftClick != null)
        {
            OnDoubleLeftClick(eventData);
        }
    }
}
