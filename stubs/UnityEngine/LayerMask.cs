// Stand-in for the Unity engine: LayerMask, a bit mask of layers.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result;
            result.mask = intVal;
            return result;
        }
    }
}
