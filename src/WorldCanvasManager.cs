/*
 * Hides its own object at Start and whenever the game pauses, each time asking TileManager to turn
 * unfilled tiles white.
 */
using UnityEngine;

public class WorldCanvasManager : MonoBehaviour
{
    private void Start()
    {
        CancelCanvas();
    }

    private void OnEnable()
    {
        TimeController.OnPauseToggled += GamePaused;
    }
    private void OnDisable()
    {
        TimeController.OnPauseToggled -= GamePaused;
    }

    private void GamePaused(bool paused)
    {
        if (paused)
        {
            CancelCanvas();
        }
    }

    public void CancelCanvas()
    {
        // Deactivating the object runs OnDisable, which drops the pause subscription until the
        // object is shown again.
        gameObject.SetActive(false);
        TileManager.instance.MakeUnfilledTilesWhite();
    }
}
