/*
 * Switches a material between four blend modes by setting the Standard shader's _Mode value, blend
 * factors, depth writing, alpha keywords and render queue. Each case enables at most one of the
 * three alpha keywords and disables the others, so switching modes leaves no stale keyword behind.
 */
using UnityEngine;

public static class RenderUtils
{
    public enum BlendModes
    {
        Opaque,
        Cutout,
        Fade,       // Old school alpha-blending mode, fresnel does not affect amount of transparency
        Transparent // Physically plausible transparency mode, implemented as alpha pre-multiply 
    }

    public static void SetupMaterialWithBlendMode(Material material, BlendModes blendMode)
    {
        // There is no default case, so a value outside the enum leaves the material unchanged.
        switch (blendMode)
        {
            case BlendModes.Opaque:
                // Opaque: the source replaces the destination (One, Zero), depth is written, and
                // renderQueue -1 means the shader's own queue is used.
                material.SetFloat("_Mode", 0);
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = -1;
                break;
            case BlendModes.Cutout:
                material.SetFloat("_Mode", 1);
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                // Cutout turns on alpha testing; 2450 is Unity's AlphaTest queue, drawn after
                // opaque geometry at 2000.
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 2450;
                break;
            case BlendModes.Fade:
                material.SetFloat("_Mode", 2);
                // Fade uses classic blending, src*alpha + dst*(1-alpha), with depth writes off so
                // objects behind still show; 3000 is the Transparent queue.
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
            case BlendModes.Transparent:
                material.SetFloat("_Mode", 3);
                // Transparent takes the source at One because _ALPHAPREMULTIPLY_ON has the shader
                // multiply the colour by alpha first.
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                material.renderQueue = 3000;
                break;
        }
    }

}
