// Stand-in for the Unity engine: CanvasGroup, alpha and interactable for a part of the UI.
namespace UnityEngine
{
    /// <summary>
    /// Fades (alpha) and enables (interactable) the UI under its object; Selectable.IsInteractable
    /// honours interactable.
    /// </summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;
    }
}
