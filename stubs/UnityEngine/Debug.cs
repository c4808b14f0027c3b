// Stand-in for the Unity engine: Debug, logging to the console (nothing is drawn).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        /// <summary>Draws a line in the editor's scene view; there is none here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
