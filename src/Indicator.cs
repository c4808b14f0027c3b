/*
 * Fills a ripeness indicator's child text with a localised label, looked up one frame after Awake
 * from the grape type followed by "Initial".
 */
using System.Collections;
using UnityEngine;

public class Indicator : MonoBehaviour {

    const string INITIAL_ID = "Initial";

    [HideInInspector]
    public IndicatorData data;

    UnityEngine.UI.Text text;

    void Awake ()
    {
        StartCoroutine (InitInitials());
    }

    IEnumerator InitInitials ()
    {
        yield return null;
        text = GetComponentInChildren<UnityEngine.UI.Text> ();
        SetInitials ();
    }

    public void SetInitials ()
    {
        text.text = Localisation.instance.GetText (data.grapeType + INITIAL_ID);
    }
}
