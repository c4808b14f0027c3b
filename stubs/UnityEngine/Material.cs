// Stand-in for the Unity engine: Material, a named set of shader properties and keywords (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string COLOR = "_Color";

        // A material has the properties its shader declares; with no shaders here, those the scene or
        // the game gave a value. Ints are stored as floats, as in Unity.
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        /// <summary>Host-side: a material as the scene's asset holds it (Unity builds it from a shader).</summary>
        public Material(string name)
        {
            this.name = name;
        }

        /// <summary>A copy of `source`: same name, properties, keywords and queue.</summary>
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            keywords = new HashSet<string>(source.keywords);
            renderQueue = source.renderQueue;
        }

        /// <summary>The "_Color" property.</summary>
        public Color color
        {
            get { return GetColor(COLOR); }
            set { SetColor(COLOR, value); }
        }

        public int renderQueue { get; set; }

        public bool HasProperty(string name)
        {
            return colors.ContainsKey(name) || floats.ContainsKey(name);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        /// <summary>The colour set under `name`; clear black if none, as Unity gives for a missing property.</summary>
        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetInt(string name, int value)
        {
            floats[name] = value;
        }

        public void EnableKeyword(string keyword)
        {
            keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            keywords.Remove(keyword);
        }
    }
}
