/*
 * Shows the given vineyard name, upper-cased, in a serialized Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetVineyardName : MonoBehaviour {

    [SerializeField]
    private Text text;

    public void SetText(string trimmedText)
    {
        text.text = trimmedText.ToUpper();
    }
}
