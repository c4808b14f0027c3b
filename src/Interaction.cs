/*
 * Polls the mouse every frame from a coroutine started in Awake. Left presses become single- or
 * double-click events, and right presses become a single right-click event. The events are static,
 * so subscribers hear clicks from any instance. A left press opens a wait of up to 0.25 seconds: a
 * second left press during that wait fires the double-click event, and otherwise the single-click
 * event fires when the wait ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Interaction : MonoBehaviour
{
    private float doubleClickTimeLimit = 0.25f;
    public delegate void SingleLeftClick();
    public static event SingleLeftClick OnSingleLeftClick;
    public delegate void DoubleLeftClick();
    public static event DoubleLeftClick OnDoubleLeftClick;
    public delegate void SingleRightClick();
    public static event SingleRightClick OnSingleRightClick;

    void Awake()
    {
        StartCoroutine(InputListener());
    }

    IEnumerator InputListener()
    {
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Yielding the nested coroutine pauses this loop until the click is resolved, so
                // the right button is not checked in the meantime.
                yield return LeftClickEvent();
            }
            if (Input.GetMouseButtonDown(1))
            {
                yield return RightClickEvent();
            }
            yield return null;
        }
    }

    IEnumerator LeftClickEvent()
    {
        yield return new WaitForEndOfFrame();

        float count = 0f;

        while (count < doubleClickTimeLimit)
        {
            // The original press is still reported as down at the end of its own frame. The count
            // guard stops it from counting as the second click.
            if (Input.GetMouseButtonDown(0) && count > 0.01f)
            {
                DoubleClick();
                yield break;
            }
            // Count adds real frame time, so at 60 fps about 15 frames pass before the 0.25 s
            // limit lets the single click fire.
            count += Time.deltaTime;
            yield return null;
        }
        SingleClick();
    }

    IEnumerator RightClickEvent()
    {
        yield return new WaitForEndOfFrame();
        RightSingleClick();
    }

    void SingleClick()
    {
        if (OnSingleLeftClick != null)
        {
            OnSingleLeftClick();
        }
    }

    void DoubleClick()
    {
        if (OnDoubleLeftClick != null)
        {
            OnDoubleLeftClick();
        }
    }

    void RightSingleClick()
    {
        if (OnSingleRightClick != null)
        {
            OnSingleRightClick();
        }
    }
}
