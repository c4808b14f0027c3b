/*
 * Turns game objects into lines of text. Show walks the active part of an object's subtree depth
 * first and prints each non-empty label with its slash path. List and Roots send each child or
 * root object through AppendLine, which writes its index, its name, an inactive mark and a short
 * summary from About. Every call builds its own StringBuilder and keeps no state between calls.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Terroir.Example
{
    /// <summary>What `show` and `ls` print.</summary>
    internal static class Describe
    {
        /// <summary>The texts of the active labels under the object, one a line: "path: text".</summary>
        public static string Show(GameObject go)
        {
            // The path starts at the object's own name, and each child adds "/child", so a label
            // two levels down prints as "Panel/Row/Label: text".
            StringBuilder text = new StringBuilder();
            ShowTexts(go, go.name, text);
            return text.ToString();
        }

        private static void ShowTexts(GameObject go, string path, StringBuilder text)
        {
            // activeInHierarchy is false when the object or any ancestor is off, so returning here
            // skips the whole subtree, including children that are active themselves.
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Text label in go.GetComponents<Text>())
            {
                // Empty labels print nothing, and newlines become " / " so each label stays on one
                // line: "Gold\n12" prints as "Gold / 12".
                if (label.text.Length > 0)
                {
                    text.Append(path).Append(": ").Append(label.text.Replace("\n", " / ")).Append(ColourNote(label.color)).Append('\n');
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                ShowTexts(child, path + "/" + child.name, text);
            }
        }

        private static string ColourNote(Color c)
        {
            // Only a strong red gets a note: (1, 0, 0) gives " (red)", while (1, 0.2, 0) gives
            // nothing. Alpha is not looked at.
            if (c.r > 0.9f && c.g < 0.1f && c.b < 0.1f)
            {
                return " (red)";
            }
            return string.Empty;
        }

        /// <summary>The children, one a line: index, name, "(inactive)", and what they are.</summary>
        public static string List(GameObject go)
        {
            StringBuilder text = new StringBuilder();
            // Indices count from 0 in transform order, and inactive children are listed too,
            // unlike in Show.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                AppendLine(text, i, go.transform.GetChild(i).gameObject);
            }
            return text.ToString();
        }

        public static string Roots()
        {
            StringBuilder text = new StringBuilder();
            List<GameObject> roots = Paths.Roots();
            for (int i = 0; i < roots.Count; i++)
            {
                AppendLine(text, i, roots[i]);
            }
            return text.ToString();
        }

        private static void AppendLine(StringBuilder text, int index, GameObject go)
        {
            text.Append('[').Append(index).Append("] ").Append(go.name);
            // activeSelf, not activeInHierarchy, so an active child of an inactive parent is not
            // marked.
            if (!go.activeSelf)
            {
                text.Append(" (inactive)");
            }
            string about = About(go);
            if (about.Length > 0)
            {
                text.Append(" - ").Append(about);
            }
            text.Append('\n');
        }

        /// <summary>
        /// The checks run in a fixed order and the first component found decides. A rig with both
        /// CameraPanner and Camera reads as a rig, and a button that has a Text reads as a button.
        /// </summary>
        private static string About(GameObject go)
        {
            if (go.GetComponent<CameraPanner>() != null)
            {
                Vector3 p = go.transform.position;
                // The invariant culture with "0.##" keeps at most two decimals and a '.' point:
                // position (1.5, 10, -3.456) turned 45 prints "camera rig at (1.5, 10, -3.46),
                // turned 45°".
                return string.Format(CultureInfo.InvariantCulture, "camera rig at ({0:0.##}, {1:0.##}, {2:0.##}), turned {3:0.##}°",
                    p.x, p.y, p.z, go.transform.eulerAngles.y);
            }
            Camera camera = go.GetComponent<Camera>();
            if (camera != null)
            {
                return string.Format(CultureInfo.InvariantCulture, "camera, orthographic size {0:0.##}", camera.orthographicSize);
            }
            Tile tile = go.GetComponent<Tile>();
            if (tile != null)
            {
                string about = tile.tileType + " " + tile.Coordinate + (tile.IsFilled ? " owned" : " offered");
                // The cast gives null for tiles that are not PlantingTiles, so only those can add
                // the planted part.
                PlantingTiles planting = tile as PlantingTiles;
                if (planting != null && planting.isPlanted)
                {
                    about += ", planted " + planting.plantedType;
                }
                return about;
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                return button.IsInteractable() ? "button" : "button, not interactable";
            }
            InputField field = go.GetComponent<InputField>();
            if (field != null)
            {
                return "input \"" + field.text + "\"";
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                return "slider " + slider.value.ToString(CultureInfo.InvariantCulture);
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                return "toggle " + (toggle.isOn ? "on" : "off");
            }
            Text label = go.GetComponent<Text>();
            // An empty label falls through to the empty string, so AppendLine adds no " - " part.
            if (label != null && label.text.Length > 0)
            {
                return "\"" + label.text.Replace("\n", " / ") + "\"";
            }
            return string.Empty;
        }
    }
}
