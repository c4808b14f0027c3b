using UnityEngine;

/// <summary>
/// Full-screen blocker behind an open menu; the menus' sliders show and hide it. It must be active
/// when the scene loads, since UpDownSlider finds it in Awake, and it hides itself in Start until
/// the first menu opens.
/// </summary>
public class Background : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
