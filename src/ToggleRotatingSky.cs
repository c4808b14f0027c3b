using UnityEngine;
using UnityEngine.UI;

public class ToggleRotatingSky : MonoBehaviour {

    [SerializeField]
    private DayNightController stars;

    private Toggle skyToggle;

    private string SKY_KEY = "SkyVal";


	private void Awake () {

        skyToggle = GetComponent<Toggle>();

        // A stored 0, or no key at all, means rotate, so the sky rotates by default.
        stars.ShouldRotate = PlayerPrefs.GetInt(SKY_KEY, 0) == 0 ? true : false;
        skyToggle.isOn = stars.ShouldRotate;

    }

    public void ClickedToggle(bool toggleOn)
    {

        stars.ShouldRotate = toggleOn;

        //save this state as player pref
        if(toggleOn)
            PlayerPrefs.SetInt(SKY_KEY, 0);
        else
            PlayerPrefs.SetInt(SKY_KEY, 1);

        // Always stops first; rotation restarts only at night and only when ShouldRotate allows
        // it.
        stars.StopRotateStars();

        //this needs to check if night time, if so start rotating
        if(!DayNightController.isDay)
            stars.StartRotateStars();

    }
}
