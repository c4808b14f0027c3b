/*
 * An empty component that only forces a Light onto the same object.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class RotationIntensity : MonoBehaviour
{
}
