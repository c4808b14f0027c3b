// Stand-in for the Unity engine: Renderer, the materials and bounds of something drawn (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] slots = new Material[0];
        // The slots holding this renderer's own copies, made by `materials`.
        private Material[] ownCopies = new Material[0];

        public bool enabled { get; set; } = true;

        /// <summary>World-space box; the host sets it from the mesh as the scene holds it.</summary>
        public Bounds bounds { get; set; }

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>As in Unity: on first use each shared material is replaced, for this renderer only, by
        /// a copy named "&lt;name&gt; (Instance)"; later calls return the same copies (in a new array).</summary>
        public Material[] materials
        {
            get
            {
                Material[] newSlots = (Material[])slots.Clone();
                List<Material> copies = new List<Material>(ownCopies);
                for (int i = 0; i < newSlots.Length; i++)
                {
                    if (newSlots[i] != null && !copies.Contains(newSlots[i]))
                    {
                        Material copy = new Material(newSlots[i]);
                        copy.name = newSlots[i].name + " (Instance)";
                        newSlots[i] = copy;
                        copies.Add(copy);
                    }
                }
                slots = newSlots;
                ownCopies = copies.ToArray();
                return (Material[])slots.Clone();
            }
        }

        // A copy made by Instantiate shares the materials but owns none of them, as in Unity.
        internal override void AfterInstantiateCopy(Component source)
        {
            ownCopies = new Material[0];
        }
    }
}
