/*
 * Pans the camera with WASD each frame, then clamps its position to x and z within 100 and y
 * within 20 of the origin.
 */
using UnityEngine;

public class CamTest : MonoBehaviour {

    float mDelta = 10.0f;
    float mSpeed = 50.0f;

    float xSensitivity = 20.0f;
    float ySensitivity = 20.0f;

    void Update()
    {
        //moving across X
        if (Input.GetKey(KeyCode.D))
        {
            // Right plus forward has length √2, so at mSpeed 50 the D and A keys move about 70.7
            // units per second, faster than W and S.
            transform.position += (Vector3.right + Vector3.forward) * Time.deltaTime * mSpeed;
        }
        //moving across Z
        if (Input.GetKey(KeyCode.A))
        {
            transform.position -= (Vector3.right + Vector3.forward) * Time.deltaTime * mSpeed;
        }
        //moving forward
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += transform.up * Time.deltaTime * mSpeed;
        }
        //moving back
        if (Input.GetKey(KeyCode.S))
        {
            transform.position -= transform.up * Time.deltaTime * mSpeed;
        }

        //clamp camera position
        float x = Mathf.Clamp(transform.position.x, -100f, 100f);
        float y = Mathf.Clamp(transform.position.y, -20f, 20f);
        float z = Mathf.Clamp(transform.position.z, -100f, 100f);

        transform.position = new Vector3(x, y, z);
    }
}
