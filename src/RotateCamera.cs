/*
 * Orbits the main camera about the world up axis through this object's position whenever Rotate is
 * called; Start caches the camera and its yaw.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(PointerInteraction))]
public class RotateCamera : MonoBehaviour
{
    [SerializeField] private float rotationSpeed = 5;

    private float yaw;
    private Transform theCamera;

    void Start()
    {
        theCamera = Camera.main.transform;
        yaw = theCamera.eulerAngles.y;
    }

    void Rotate(PointerEventData eventData)
    {
        print("x: " + eventData.pressPosition.x + ", AXIS: " + Input.GetAxis("Mouse X"));
        // Yaw is overwritten per call, not accumulated: with speed 5 and an axis value of 0.4 the
        // camera turns 2 degrees.
        yaw = rotationSpeed * Input.GetAxis("Mouse X");

        theCamera.RotateAround(transform.position, Vector3.up, yaw);
    }
}
