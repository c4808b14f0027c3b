// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.txt in Application.persistentDataPath
// (one "key<TAB>value" a line), read on first use and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FILE_NAME = "playerprefs.txt";

        private static Dictionary<string, int> ints;
        private static string loadedFrom;

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Prefs().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs()[key] = value;
            // Unlike Unity, which writes its stored preferences to disk only on Save or on quit,
            // this stub rewrites the whole file on every SetInt.
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Prefs())
            {
                lines.Add(pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(Path.Combine(loadedFrom, FILE_NAME), lines);
        }

        // Loads the file of the current data folder, again if the folder changed (tests switch it).
        private static Dictionary<string, int> Prefs()
        {
            string folder = Application.persistentDataPath;
            if (ints == null || folder != loadedFrom)
            {
                ints = new Dictionary<string, int>();
                loadedFrom = folder;
                string file = Path.Combine(folder, FILE_NAME);
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int tab = line.LastIndexOf('\t');
                        int value;
                        if (tab > 0 && int.TryParse(line.Substring(tab + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                        {
                            ints[line.Substring(0, tab)] = value;
                        }
                    }
                }
            }
            return ints;
        }
    }
}
