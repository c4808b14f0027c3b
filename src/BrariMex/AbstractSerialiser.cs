/*
 * Base for components that write their state into, or read it from, the shared save container.
 */
namespace BrariMex {
    using UnityEngine;

    public abstract class AbstractSerialiser : MonoBehaviour {

        public abstract void OnSerialise(ref AllDataContainer allData);
        public abstract void OnDeserialise(ref AllDataContainer allData);
    }
}
