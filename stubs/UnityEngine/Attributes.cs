// Stand-in for the Unity engine: the inspector attributes the scripts use (SerializeField, HideInInspector, Range, RequireComponent).
using System;

namespace UnityEngine
{
    /// <summary>A private field Unity serializes (and Instantiate copies).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Hides a field in the inspector; it is still serialized.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    /// <summary>Limits a float or int field to min..max in the inspector (there is none here).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>AddComponent of a class carrying it adds the required component first, if missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
