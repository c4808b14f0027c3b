// Stand-in for the Unity engine: Light, a light's intensity (nothing is lit).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
