/*
 * Opens the cellar menu once the house-raising animation has finished, and plays it back down on
 * close. ClickedChateau sets the Animator bool, and a coroutine waits for the state to leave Idle
 * and for the up state to play through before showing the menu. Showing the menu makes the
 * MenuSystem canvas group visible and interactive, pauses time, and refreshes and slides up the
 * CellarManager. Closing waits for the down state to finish, then snaps back to Idle.
 */
using System.Collections;
using UnityEngine;

public class VisualCellarManager : MonoBehaviour
{
    public static VisualCellarManager instance;

    const string CELLAR_OPEN_ANIM = "CellarOpen";
    const string IDLE_CELLAR = "Idle";
    const string UP_CELLAR = "House Animation up";
    const string DOWN_CELLAR = "House Animation Down";

    [SerializeField]
    private Animator cellarAnim;

    private CanvasGroup menuCanvasGroup;

    private GameObject cellarMenuGo;
    private CellarManager cellarMenu;

    private UpDownSlider cellarMenuSlide;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Needs an object named "MenuSystem" with a CanvasGroup; FindObjectOfType only finds
        // active objects, so the CellarManager must be active at Start.
        menuCanvasGroup = GameObject.Find("MenuSystem").GetComponent<CanvasGroup>();
        cellarMenu = FindObjectOfType<CellarManager>();
        cellarMenuGo = cellarMenu.gameObject;
        cellarMenuSlide = cellarMenuGo.GetComponent<UpDownSlider>();
    }

    public void ClickedChateau()
    {
        cellarAnim.SetBool(CELLAR_OPEN_ANIM, true);

        StartCoroutine(WaitForOpenCellarAnim());
    }

    IEnumerator WaitForOpenCellarAnim()
    {
        // The Animator applies the bool change on a later update, so without this wait the next
        // check would see Idle and open the menu at once.
        while (cellarAnim.GetCurrentAnimatorStateInfo(0).IsName(IDLE_CELLAR))
        {
            yield return null;
        }

        // A normalizedTime of 1 means the clip has played through once.
        while (cellarAnim.GetCurrentAnimatorStateInfo(0).IsName(UP_CELLAR)
            && cellarAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }

        ShowCellarMenu(false);
    }

    /// <summary>
    /// Opening from the chateau always passes false for notEnoughSpace.
    /// </summary>
    public void ShowCellarMenu(bool notEnoughSpace)
    {
        OpenMenu();

        cellarMenu.EnableNotEnoughSpace(notEnoughSpace);
        cellarMenu.ResetTab();
        cellarMenu.UpdateCounts();
        cellarMenu.UpdateEntries();

        cellarMenuGo.SetActive(true);
        cellarMenu.isOpen = true;
        cellarMenuSlide.SlideUp();
    }

    private void OpenMenu()
    {
        menuCanvasGroup.alpha = 1;
        menuCanvasGroup.interactable = true;
        TimeController.instance.PauseTime(true);
    }

    public void CloseCellarAnimation()
    {
        cellarAnim.SetBool(CELLAR_OPEN_ANIM, false);

        StartCoroutine(WaitForCloseCellarAnim());
    }

    IEnumerator WaitForCloseCellarAnim()
    {
        while (cellarAnim.GetCurrentAnimatorStateInfo(0).IsName(UP_CELLAR))
        {
            yield return null;
        }

        while (cellarAnim.GetCurrentAnimatorStateInfo(0).IsName(DOWN_CELLAR)
            && cellarAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }

        // Playing on layer -1 at time 0 restarts Idle from its first frame.
        cellarAnim.Play(IDLE_CELLAR, -1, 0);
    }

}
