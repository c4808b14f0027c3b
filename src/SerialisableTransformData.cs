using System;
using UnityEngine;

/// <summary>
/// A position that the save file can hold, since Vector3 is not serialisable. A struct, so a field
/// of this type needs no creating before SetPosition is called on it.
/// </summary>
[Serializable]
public struct SerialisableTransformData
{
    public SerialVectorData position;

    public void SetPosition(Vector3 unityPosition)
    {
        position.x = unityPosition.x;
        position.y = unityPosition.y;
        position.z = unityPosition.z;
    }

    public Vector3 GetUnityPosition()
    {
        return new Vector3(position.x, position.y, position.z);
    }
}
