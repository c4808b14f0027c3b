/*
 * Pressing C shows and enables this object's canvas group, pauses time through the TimeController
 * singleton and activates the cellar menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuTester : MonoBehaviour
{
    CanvasGroup canvasGroup;
    [SerializeField] GameObject pressingMenu;
    [SerializeField] GameObject cellarMenu;
    [SerializeField] PressingSlider pressingMenuSlide;

    // Use this for initialization
    void Awake()
    {
        // Cached once here; Update relies on a CanvasGroup on this object.
        canvasGroup = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
            TimeController.instance.PauseTime(true);
            cellarMenu.SetActive(true);
        }
    }
}
