/*
 * Shows a sprite marker over a planting tile, sends clicks on it to the parent tile, and turns it
 * to face the camera each frame while it is active. Awake caches the parent tile, the camera
 * transform and the sprite renderer, then hides the marker. ActivatePlantingNotification sets both
 * the sprite's visibility and the flag that Update checks.
 */
using UnityEngine;

public abstract class AbstractNotification : MonoBehaviour
{
    protected PlantingTiles tile;

    private bool notificationActive;
    private Transform mainCam;

    //sprite render fills and outlines
    private SpriteRenderer spriteRend;

    private void Awake()
    {
        tile = GetComponentInParent<PlantingTiles>();
        mainCam = Camera.main.transform;

        spriteRend = GetComponent<SpriteRenderer>();
        ActivatePlantingNotification(false);
    }

    protected virtual void OnEnable() { }

    protected virtual void OnDisable() { }

    public bool GetNotificationActive()
    {
        return notificationActive;
    }

    public void ClickedNotification()
    {
        tile.ClickedPlantingNotification();
    }

    public void ActivatePlantingNotification(bool activate)
    {
        spriteRend.enabled = activate;
        notificationActive = activate;
    }
    //rotate towards the player
    private void NotificationFaceCamera()
    {
        // Copies the camera's forward and up axes instead of looking at the camera position, so
        // each marker stays parallel to the screen.
        transform.LookAt(transform.position + mainCam.rotation * Vector3.forward, mainCam.rotation * Vector3.up);
    }

    private void Update()
    {
        if (notificationActive)
            NotificationFaceCamera();
    }
}
