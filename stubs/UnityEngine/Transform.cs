// Stand-in for the Unity engine: Transform, the place of a GameObject in the hierarchy and in space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves this transform under `parent` (null: the root), as its last child. With worldPositionStays the
        /// world position, rotation and scale stay; else the local ones do. Active state changes run
        /// OnEnable / OnDisable as SetActive does.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
                return;
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                    throw new InvalidOperationException("A transform can't be parented to itself or to one of its children.");
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_GameObject.activeInHierarchy;

            if (m_Parent != null)
                m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null)
                parent.m_Children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_LocalScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            if (wasActive != m_GameObject.activeInHierarchy)
                Engine.RefreshHierarchy(m_GameObject);
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetAsFirstSibling()
        {
            if (m_Parent == null)
                return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(0, this);
        }

        /// <summary>The child with that name (a path "a/b" goes down several levels), or null.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        /// <summary>The children, in order.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        /// <summary>A point in this transform's local space to world space.</summary>
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        /// <summary>A world point to this transform's local space.</summary>
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition), m_LocalScale);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        /// <summary>Turns so that forward points at worldPosition, with up as near worldUp as it can be.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(direction, worldUp);
        }

        /// <summary>Rotates by Euler angles about this transform's own axes (the game only passes Space.Self).</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>Rotates position and rotation by `angle` degrees about the world axis through `point`.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        /// <summary>AddComponent of a RectTransform: a transform of that type takes the old one's place and state.</summary>
        internal static Transform Replace(Transform old, Type type)
        {
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = old.m_GameObject;
            t.m_Parent = old.m_Parent;
            t.m_Children = old.m_Children;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            if (t.m_Parent != null)
                t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            foreach (Transform child in t.m_Children)
                child.m_Parent = t;
            old.m_Children = new List<Transform>();
            old.m_Parent = null;
            t.m_GameObject.m_Components[0] = t;
            Engine.Replace(old, t);
            return t;
        }
    }
}
