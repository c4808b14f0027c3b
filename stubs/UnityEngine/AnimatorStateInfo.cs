// Stand-in for the Unity engine: AnimatorStateInfo, a snapshot of an animator layer's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;
        private readonly float time;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            time = normalizedTime;
        }

        /// <summary>Elapsed time over the state's length: 1 at the end of the first pass, and on beyond.</summary>
        public float normalizedTime
        {
            get { return time; }
        }

        public bool IsName(string name)
        {
            return stateName != null && stateName == name;
        }
    }
}
