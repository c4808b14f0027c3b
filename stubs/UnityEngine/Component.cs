// Stand-in for the Unity engine: Component, a part attached to a GameObject.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        /// <summary>The name of the GameObject.</summary>
        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// Called by Engine.Step each frame (after LateUpdate) for a live component whose GameObject is
        /// active in the hierarchy: built-ins that need time override it.
        /// </summary>
        internal virtual void EngineTick(float deltaTime)
        {
        }

        /// <summary>Called on a copy made by Instantiate after its fields were copied from `source`.</summary>
        internal virtual void AfterInstantiateCopy(Component source)
        {
        }
    }
}
