/*
 * Resolves a slash path to a scene object. Find resolves the first segment among the root objects,
 * or among all objects below the non-prefab roots if no root matches. It then walks each later
 * segment through the current object's direct children, and a "(q,r)" segment looks for a tile
 * instead of a name. Parse splits off an optional [i], Matches accepts a name or its "(Clone)"
 * copy, and Pick chooses among the matches. A step that finds nothing makes Find return null,
 * while an ambiguous name without an index throws CommandException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Terroir.Example
{
    /// <summary>
    /// Object paths: "A/B/C" goes from A down through children named B and C. A is a root object or
    /// a name that only one scene object has. A name also matches its copies ("Name(Clone)"), and
    /// "Name[i]" picks the i-th of several that match (counting from 0, in hierarchy order), and
    /// "(q,r)" is the tile at that hex coordinate. Prefab templates are reached only through
    /// "Prefabs/...".
    /// </summary>
    internal static class Paths
    {
        public static GameObject Find(Scene scene, string path)
        {
            // Only the whole path is trimmed, so a name segment keeps its inner spaces: "A/ B"
            // looks for a child named " B".
            string[] parts = path.Trim().Split('/');
            List<GameObject> roots = Roots();

            string name;
            int? index;
            GameObject current;
            AxialCoord coordinate;
            if (TryCoordinate(parts[0], out coordinate))
            {
                // The first tile with that coordinate in depth-first order wins. The Prefabs tree
                // is left out, so tile templates are never found this way.
                current = TileAt(roots.Where(r => r != scene.PrefabRoot).SelectMany(Tree), coordinate);
            }
            else
            {
                Parse(parts[0], out name, out index);
                // A root with the name wins even if deeper objects share it. Only when no root
                // matches does the search widen to the rest of the scene, and there "Name[i]"
                // counts in depth-first order.
                List<GameObject> matches = roots.Where(r => Matches(r, name)).ToList();
                if (matches.Count == 0)
                {
                    matches = roots.Where(r => r != scene.PrefabRoot).SelectMany(Tree).Where(g => Matches(g, name)).ToList();
                }
                current = Pick(matches, index, parts[0]);
            }

            // The loop stops once current is null, so a missing step gives null rather than an
            // exception.
            for (int i = 1; i < parts.Length && current != null; i++)
            {
                List<GameObject> children = new List<GameObject>();
                for (int c = 0; c < current.transform.childCount; c++)
                {
                    children.Add(current.transform.GetChild(c).gameObject);
                }
                // In later segments a coordinate is searched only among the direct children, not
                // deeper.
                if (TryCoordinate(parts[i], out coordinate))
                {
                    current = TileAt(children, coordinate);
                    continue;
                }
                Parse(parts[i], out name, out index);
                current = Pick(children.Where(child => Matches(child, name)).ToList(), index, parts[i]);
            }
            return current;
        }

        /// <summary>"(q,r)": the tile at that hex coordinate.</summary>
        private static bool TryCoordinate(string segment, out AxialCoord coordinate)
        {
            coordinate = default(AxialCoord);
            string s = segment.Trim();
            if (!s.StartsWith("(") || !s.EndsWith(")"))
            {
                return false;
            }
            // "(2,-3)" splits into "2" and "-3". AllowLeadingSign takes the minus, and spaces
            // around the numbers are trimmed. Any other count or a non-number returns false, and
            // the segment is then treated as a name.
            string[] numbers = s.Substring(1, s.Length - 2).Split(',');
            int q, r;
            if (numbers.Length != 2
                || !int.TryParse(numbers[0].Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out q)
                || !int.TryParse(numbers[1].Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out r))
            {
                return false;
            }
            coordinate = new AxialCoord(q, r);
            return true;
        }

        private static GameObject TileAt(IEnumerable<GameObject> objects, AxialCoord coordinate)
        {
            foreach (GameObject go in objects)
            {
                Tile tile = go.GetComponent<Tile>();
                if (tile != null && tile.Coordinate.Equals(coordinate))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>The root objects in creation order.</summary>
        public static List<GameObject> Roots()
        {
            // Inactive roots are kept too, which is why Find leaves out scene.PrefabRoot when it
            // searches below the roots.
            return Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.transform.parent == null).ToList();
        }

        /// <summary>The object and all below it, depth first.</summary>
        public static IEnumerable<GameObject> Tree(GameObject go)
        {
            // Each parent comes before its children, and children follow transform order. The
            // recursion goes as deep as the hierarchy.
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                foreach (GameObject below in Tree(go.transform.GetChild(i).gameObject))
                {
                    yield return below;
                }
            }
        }

        public static string PathOf(GameObject go)
        {
            // Parent names are added in front one by one up to the root. This is what the
            // ambiguity error prints for each match.
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        private static bool Matches(GameObject go, string name)
        {
            // The comparison is exact and case-sensitive: "Vine" matches "Vine" and "Vine(Clone)",
            // but not "vine" or "Vine(Clone)(Clone)".
            return go.name == name || go.name == name + "(Clone)";
        }

        private static void Parse(string segment, out string name, out int? index)
        {
            name = segment;
            index = null;
            // open > 0 needs a name before the bracket, and NumberStyles.None takes digits only.
            // "Row[1]" gives "Row" and 1, while "[2]", "Row[-1]" and "Row[]" stay whole names.
            int open = segment.LastIndexOf('[');
            int parsed;
            if (open > 0 && segment.EndsWith("]")
                && int.TryParse(segment.Substring(open + 1, segment.Length - open - 2), NumberStyles.None, CultureInfo.InvariantCulture, out parsed))
            {
                name = segment.Substring(0, open);
                index = parsed;
            }
        }

        private static GameObject Pick(List<GameObject> matches, int? index, string segment)
        {
            if (index.HasValue)
            {
                // The index counts among the matches only, and an index past the end gives null
                // instead of throwing.
                return index.Value < matches.Count ? matches[index.Value] : null;
            }
            if (matches.Count > 1)
            {
                StringBuilder list = new StringBuilder();
                foreach (GameObject match in matches.Take(4))
                {
                    list.Append("\n  ").Append(PathOf(match));
                }
                // The message gives the full count but lists at most four paths.
                throw new CommandException(matches.Count + " objects are named " + segment + "; give a path or an index [i]:" + list);
            }
            return matches.Count == 1 ? matches[0] : null;
        }
    }
}
