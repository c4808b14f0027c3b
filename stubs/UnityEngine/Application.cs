// Stand-in for the Unity engine: Application, the data folder and URL opening (no browser: printed).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>$TERROIR_DATA_PATH if set, else &lt;temp&gt;/terroir-data; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TERROIR_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "terroir-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }
    }
}
