using UnityEngine;

/// <summary>
/// The HUD's pause and play buttons. The underline marks whichever state time is in; TimeController
/// sets it on every pause change, also before this component's own Awake.
/// </summary>
public class JustPauseTime : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseUnderline;
    [SerializeField]
    private GameObject playUnderline;

    public void PressPause()
    {
        SFXManager.instance.PlayGameButton();
        TimeController.instance.PauseTime(true);
    }

    public void PressPlay()
    {
        SFXManager.instance.PlayGameButton();
        TimeController.instance.PauseTime(false);
    }

    public void SetPauseUnderline()
    {
        pauseUnderline.SetActive(true);
        playUnderline.SetActive(false);
    }

    public void SetPlayUnderline()
    {
        pauseUnderline.SetActive(false);
        playUnderline.SetActive(true);
    }
}
