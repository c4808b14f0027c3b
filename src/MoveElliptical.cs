/*
 * Moves the object along an ellipse in its parent's space, 140 units either side of centre
 * horizontally and 30 vertically. The angle advances each time MoveBody is called. The start angle
 * is alphaMultiplier times pi; with the default of 2 that is 2pi, which puts the object at (140,
 * 0).
 */
using UnityEngine;

public class MoveElliptical : MonoBehaviour
{
    private const float ALPHA_MOVEMENT_VAL = 0.04f;
    private const float GIF_ALPHA_VAL = 0.3f;
    private float a;
    private float b;
    private float x;
    private float y;
    private float alpha;
    private float Y;

    public float X { get; private set; }

    public float alphaMultiplier = 2;

    private void Awake()
    {
        a = 140;
        b = 30;
        
        alpha = alphaMultiplier * Mathf.PI;
    }

    public void MoveBody()
    {
        // Advancing by 0.04 radians per second of scaled time makes a full lap take about 157
        // seconds, and movement stops while time is paused.
        alpha = alpha + ALPHA_MOVEMENT_VAL * Time.deltaTime;
        X = a * Mathf.Cos(alpha); 
        Y = b * Mathf.Sin(alpha);
        transform.localPosition = new Vector3(X, Y, 0);
    }

    public void Reset()
    {
        alpha = alphaMultiplier * Mathf.PI;
    }
}
