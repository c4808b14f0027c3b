/*
 * Shows GameManager's total yield in this object's Text and refreshes it on each OnYieldUpdated
 * event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTotalYieldUI : MonoBehaviour {

    private Text yieldText;

	private void Awake () {
        yieldText = GetComponent<Text>();
	}

    /// <summary>
    /// Subscribed only while enabled, so a hidden label is not updated.
    /// </summary>
    private void OnEnable()
    {
        GameManager.OnYieldUpdated += UpdateYield;
    }
    private void OnDisable()
    {
        GameManager.OnYieldUpdated -= UpdateYield;
    }

    private void UpdateYield()
    {

        yieldText.text = GameManager.instance.GetTotalYield();

    }

    public void Reset()
    {
        // Sets the text to "0".
        yieldText.text = 0.ToString();
    }

}
