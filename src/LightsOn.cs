/*
 * Switches a building's window material between a dim day emission colour and a bright night one,
 * following DayNightController's sunset-end and sunrise-start events. The material is taken from
 * the renderer's shared materials at a configured slot, so the change shows on every renderer that
 * uses the same material. Setup runs once, from Awake or from the first TurnLightsOn, whichever
 * comes first, guarded by isAwake.
 */
using UnityEngine;

public class LightsOn : MonoBehaviour
{
    private const string EMISSION_COLOUR = "_EmissionColor";
    private const string EMISSION_STR = "_EMISSION";

    private const float DAY_EMISSION_VAL = 0.01f;
    private const float NIGHT_EMISSION_VAL = 2.4f;

    private Material windowMat;

    [HideInInspector]
    public bool lightsAreOn;

    [SerializeField] private int windowMaterialSlot;

    private Color dayColour;
    private Color emissionColour;
    private bool isAwake;

    // Awake is called at the start of execution
    private void Awake()
    {
        if (!isAwake)
        {
            DoAwake();
        }
    }

    private void OnEnable()
    {
        DayNightController.OnSunsetEnded += TurnLightsOn;
        DayNightController.OnSunriseStarted += TurnLightsOff;

        // Catches up when the object is enabled after dark, because the sunset event may have
        // fired while it was disabled.
        if (!DayNightController.isDay)
        {
            TurnLightsOn();
        }
    }

    private void OnDisable()
    {
        DayNightController.OnSunsetEnded -= TurnLightsOn;
        DayNightController.OnSunriseStarted -= TurnLightsOff;
    }

    private void DoAwake()
    {
        isAwake = true;

        dayColour = new Color(DAY_EMISSION_VAL, DAY_EMISSION_VAL, 0.0064f);
        emissionColour = new Color(2f, 1.71537053f, 0.529411793f);

        MeshRenderer mr = GetComponent<MeshRenderer>();
        windowMat = mr.sharedMaterials[windowMaterialSlot];

        windowMat.SetColor(EMISSION_COLOUR, dayColour);
        windowMat.SetFloat(EMISSION_STR, DAY_EMISSION_VAL);
    }

    public void TurnLightsOn()
    {
        // Lets TurnLightsOn be called from outside before Awake has run, e.g. while the object is
        // still inactive.
        if (!isAwake)
        {
            DoAwake();
        }

        // The flag stops repeated events from setting the colour again.
        if (!lightsAreOn)
        {
            windowMat.SetColor(EMISSION_COLOUR, emissionColour);
            lightsAreOn = true;
        }
    }

    public void TurnLightsOff()
    {
        if (lightsAreOn)
        {
            windowMat.SetColor(EMISSION_COLOUR, dayColour);
            lightsAreOn = false;
        }
    }
}
