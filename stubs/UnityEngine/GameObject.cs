// Stand-in for the Unity engine: GameObject, a named node of the scene with its components, tag and active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Cube = 3
    }

    public sealed class GameObject : Object
    {
        // Components in the order they were added; the Transform is always the first.
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>A new active GameObject at the root of the scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.Register(t);
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        /// <summary>Active itself and every parent active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Activating runs Awake (first time) and OnEnable down the hierarchy; deactivating runs OnDisable
        /// and stops the coroutines of the behaviours that leave the active hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (wasActive != activeInHierarchy)
                Engine.RefreshHierarchy(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component (and the components its RequireComponent attributes ask for). On an active object
        /// a MonoBehaviour gets Awake and OnEnable at once, unless a scene load is in progress.
        /// A RectTransform replaces the Transform.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return componentType.IsInstanceOfType(transform) ? transform : Transform.Replace(transform, componentType);
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.m_Type0 != null && GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.Register(component);
            if (component is MonoBehaviour behaviour)
                Engine.Refresh(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                    found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Depth first, this object first; objects not active in the hierarchy only with includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(Transform node, bool includeInactive, List<T> found)
        {
            GameObject go = node.m_GameObject;
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components)
            {
                if (c is T t)
                    found.Add(t);
            }
            foreach (Transform child in node.m_Children)
                CollectInChildren(child, includeInactive, found);
        }

        /// <summary>This object, then its parents upwards; only objects active in the hierarchy.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                    continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>The first active GameObject with that name, in creation order.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.FindObjects<GameObject>(false))
            {
                if (go.name == name)
                    return go;
            }
            return null;
        }

        /// <summary>A GameObject named after the primitive (nothing is drawn here).</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            return new GameObject(type.ToString());
        }
    }
}
