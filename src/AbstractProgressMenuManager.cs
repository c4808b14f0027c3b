/*
 * Base for menus that, on a successful close, slide down, run a timed progress bar and then move
 * the game to its next stage through abstract hooks. SuccessfulCloseMenu starts three coroutines
 * that share isRunning: ShowProgressBar sets it while filling and clears it at the end,
 * StartCountdown updates entryTime while it is set, and WaitForEnd waits for the slide and then
 * for it to clear before SetNextStage. The public progress fields let RestartProgress resume a
 * partly filled bar. OnEnable calls Reset and then Init each time the menu is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public abstract class AbstractProgressMenuManager : AbstractMenu
{
    [SerializeField] protected GameObject progressUI;
    /// <summary>
    /// Set while ShowProgressBar is filling the bar; StartCountdown and WaitForEnd poll it every
    /// frame.
    /// </summary>
    [HideInInspector] public bool isRunning;
    /// <summary>
    /// Seconds left on the countdown, rewritten each frame by StartCountdown and fed back into it
    /// by RestartProgress.
    /// </summary>
    [HideInInspector] public float entryTime;
    /// <summary>
    /// Last slider value written by ShowProgressBar; zero means no bar is in progress, so
    /// RestartProgress then does nothing.
    /// </summary>
    [HideInInspector] public float progressBarStartVal;
    [HideInInspector] public float savedDuration;
    float startTime;
    bool isAwake;

    protected Slider progressSlider;
    protected WineTab[] wineTabs;

    protected abstract void Reset();
    public abstract float GetUIDuration();
    protected abstract void SetSuccessStage();
    protected abstract void SetNextStage();
    protected abstract void UpdateCharacteristics();

    protected virtual void Awake()
    {
        reopenAfterSave = true;
        // Holding toggle required to check for multiple awake calls
        if (!isAwake)
        {
            DoAwake();
        }
    }

    /// <summary>
    /// Called from Awake and again from RestartProgress, so it must stay repeatable: it caches
    /// components and hides the progress UI.
    /// </summary>
    private void DoAwake()
    {
        isAwake = true;
        vertSlider = GetComponent<UpDownSlider>();
        if (progressUI != null)
        {
            progressSlider = progressUI.GetComponentInChildren<Slider>(true);
            progressUI.SetActive(false);
        }

        wineTabs = GetComponentsInChildren<WineTab>(true);
    }

    void OnEnable()
    {
        Reset();
        Init();
    }

    /// <summary>
    /// Expects wineTabs to have at least as many entries as processingWines; only the tab for the
    /// first wine starts visible.
    /// </summary>
    protected virtual void Init()
    {
        List<Wine> currentWines = GameManager.instance.processingWines;
        int numWines = currentWines.Count;

        for (int i = 0; i < numWines; i++)
        {
            WineTab wt = wineTabs[i];
            Wine wine = currentWines[i];
            bool isVisible = (i == 0) ? true : false;
            wt.InitWineTab(wine, isVisible);
        }
    }

    /// <summary>
    /// startTime recorded here is the reference point StartCountdown measures elapsed time from.
    /// </summary>
    protected void ProgressUI(float duration)
    {
        progressUI.SetActive(true);
        startTime = Time.time;
        StartCoroutine(ShowProgressBar(duration));
    }

    public void RestartProgress()
    {
        DoAwake();
        if (progressUI != null)
        {
            progressSlider.value = 0;
            if (progressBarStartVal > 0f)
            {
                // The object is activated before any coroutine starts, since Unity cannot start
                // coroutines on an inactive object; activation also runs OnEnable, which calls
                // Reset and Init.
                gameObject.SetActive(true);
                progressSlider.value = progressBarStartVal;
                ProgressUI(savedDuration);
                StartCoroutine(StartCountdown(entryTime));
                StartCoroutine(WaitForEnd(false));
            }
        }
    }

    private IEnumerator StartCountdown(float numSeconds)
    {
        while (isRunning)
        {
            // Remaining time is numSeconds minus the time since startTime: with startTime 10 and
            // numSeconds 30, at Time.time 15 this gives 25.
            entryTime = startTime - (Time.time - numSeconds);
            yield return null;
        }
    }

    private IEnumerator ShowProgressBar(float duration)
    {
        isRunning = true;
        // Fraction of the bar added per second, e.g. duration 4 gives 0.25. With duration 0, which
        // AgeingManager returns, the loop never runs and isRunning is cleared in the same call.
        float newInc = 1.0f / duration;

        for (float t = 0f; t < duration;)
        {
            progressSlider.value += newInc * Time.deltaTime;
            progressBarStartVal = progressSlider.value;

            // Once the slider clamps at 1 the loop stops yielding and runs t up to duration within
            // the current frame.
            if (progressSlider.value < 1f)
            {
                yield return null;
            }

            t += Time.deltaTime;
        }

        // Bar is hidden and both slider and saved value zeroed before isRunning clears, so waiters
        // see a finished bar.
        ResetUI();
        progressSlider.value = 0f;
        progressBarStartVal = 0f;
        isRunning = false;
    }

    private void ResetUI()
    {
        progressSlider.value = progressSlider.minValue;
        progressUI.SetActive(false);
    }

    /// <summary>
    /// UpdateCharacteristics runs right away, while SetSuccessStage and SetNextStage wait in
    /// WaitForEnd for the slide and the bar.
    /// </summary>
    protected void SuccessfulCloseMenu()
    {
        isOpen = false;
        vertSlider.SlideDown();
        if (progressUI != null)
        {
            float duration = GetUIDuration();
            ProgressUI(duration);
            StartCoroutine(StartCountdown(duration));
        }
        UpdateCharacteristics();
        StartCoroutine(WaitForEnd(true));
    }

    /// <summary>
    /// waitForSlide is true from SuccessfulCloseMenu; RestartProgress passes false, so a resumed
    /// bar skips SetSuccessStage and only waits for the bar before SetNextStage.
    /// </summary>
    IEnumerator WaitForEnd(bool waitForSlide)
    {
        if (waitForSlide)
        {
            while (!vertSlider.SlideFinished)
            {
                yield return null;
            }

            SetSuccessStage();
        }

        if (progressUI != null)
        {
            while (isRunning)
            {
                yield return null;
            }
        }

        SetNextStage();
    }
}
