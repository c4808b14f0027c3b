// Stand-in for the Unity engine: Resources.FindObjectsOfTypeAll (inactive objects too).
namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Every live object of type T, on active and inactive GameObjects, in creation order.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.FindObjects<T>(true);
        }
    }
}
