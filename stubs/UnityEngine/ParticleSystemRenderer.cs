// Stand-in for the Unity engine: ParticleSystemRenderer, the renderer of a particle system.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}
