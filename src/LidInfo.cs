/*
 * Holds a lid type in a public field for other components to read.
 */
using UnityEngine;

public class LidInfo : MonoBehaviour
{
    public LidTypes lidType;

}
