// Stand-in for the Unity engine: Object, the base of everything the engine owns (name, destroyed-equals-null,
// Instantiate, Destroy, FindObjectOfType).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";

        // Set once the engine has destroyed the object; from then on it compares equal to null.
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        private static bool CompareBaseObjects(Object x, Object y)
        {
            if (ReferenceEquals(x, null))
                return !IsAlive(y);
            if (ReferenceEquals(y, null))
                return !IsAlive(x);
            return ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (ReferenceEquals(otherObject, null) && other != null)
                return false;
            return CompareBaseObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        /// <summary>A copy of the GameObject hierarchy of `original` (a GameObject or a component on one), at the root.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>A copy placed under `parent`, keeping the original's local position, rotation and scale.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Instantiate(original, null, true, position, rotation);
        }

        /// <summary>Destroys the GameObject with its children at the end of the frame (the game destroys no single component).</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object at the end of the frame in which `t` seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj == null)
                return;
            Engine.ScheduleDestroy((GameObject)obj, t);
        }

        /// <summary>Unity keeps only root objects through a scene load; the one object the scene marks is not a root, so nothing is kept.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>The first live object of type T on an active GameObject, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = Engine.FindObjects<T>(false);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Every live object of type T on an active GameObject, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects<T>(false);
        }
    }
}
