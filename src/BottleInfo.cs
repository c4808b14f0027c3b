/*
 * Holds only the bottle type this object stands for, set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottleInfo : MonoBehaviour
{
    public BottleTypes bottleType;
}
