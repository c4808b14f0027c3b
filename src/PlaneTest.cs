/*
 * While the left mouse button is held, casts a ray from the main camera onto the horizontal plane
 * through the origin and drops a new cube where it hits, every frame.
 */
using UnityEngine;

public class PlaneTest : MonoBehaviour {

    Plane plane = new Plane(Vector3.up, Vector3.zero);

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // raycast against the plane
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            float distance = 100f;
            // Raycast replaces the starting distance; a miss draws a short red ray instead.
            if (plane.Raycast(ray, out distance))
            {
                Debug.Log("Plane Raycast hit at distance: " + distance);

                Vector3 spawnPoint = ray.GetPoint(distance);

                GameObject spawnedTank = GameObject.CreatePrimitive(PrimitiveType.Cube);
                spawnedTank.transform.position = spawnPoint;

                Debug.DrawRay(ray.origin, ray.direction * distance, Color.green);

            }
            else
            {
                Debug.DrawRay(ray.origin, ray.direction * 10, Color.red);
            }
        }
    }
}
