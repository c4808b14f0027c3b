/*
 * Singleton popup that hides itself in Awake, is shown by OpenPopup and is hidden again by
 * ClickOkay.
 */
using UnityEngine;

public class YouCantAfford : MonoBehaviour {

    public static YouCantAfford instance;

    // Use this for initialization
    void Awake () {
        // Awake only runs on an active object, so the popup must start active for instance to be
        // set.
        instance = this;
        ClickOkay();
	}

    public void OpenPopup()
    {
        gameObject.SetActive(true);
    }

    public void ClickOkay()
    {
        gameObject.SetActive(false);
    }
}
