// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Enabling or disabling a MonoBehaviour on an active object runs its OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour behaviour)
                    Engine.Refresh(behaviour);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject.activeInHierarchy; }
        }
    }
}
