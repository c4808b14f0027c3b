/*
 * Controls one wine's pressing panel: a slider sets the split between free-run and pressed juice,
 * and the two labels and the lower juice image follow it. Init colours the juice by whether the
 * grape is purple, and GetPressedJuiceValue hands the pressed share back to the pressing manager.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class PressController : MonoBehaviour {

	// Editor
	[SerializeField] Slider pressRatio;
	[SerializeField] Text freeRunText;
	[SerializeField] Text pressedText;
	[SerializeField] Image topJuice;
	[SerializeField] Image bottomJuice;
	
	// Private
	private int DEFAULT_SLIDER_VAL = 9;
	private string PERCENT = "%";
	private SetTranslatedText freeRunTrans;
	private SetTranslatedText pressedTrans;
	private string FREE_RUN_ID = "FreeRunId";
	private string PRESS_ID = "PressedJuiceId";
	private Color lightPurple = new Color(157f/255f, 0f, 191f/255f);
	private Color darkPurple = new Color(88f/255f, 2f/255f, 0.47555557f);	
	private Color lightGreen = new Color(0f, 191f/255f, 0f);
	private Color darkGreen = new Color(6f/255f, 107f/255f, 2f/255f);	
	private bool isAwake;

	private void Awake () {
		DoAwake();
	}

	private void DoAwake () {
		freeRunTrans = freeRunText.GetComponent<SetTranslatedText>();
		pressedTrans = pressedText.GetComponent<SetTranslatedText>();
		isAwake = true;
	}

	/// <summary>
	/// This can run before Awake when the object has never been active, hence the guard. The
	/// translated texts are reloaded first, so SetPressingTexts puts numbers into fresh strings.
	/// </summary>
	public void Reset () {
		if (!isAwake) {
			DoAwake();
		}
		freeRunTrans.id = FREE_RUN_ID;
		freeRunTrans.DynamicSetText(false);
		pressedTrans.id = PRESS_ID;
		pressedTrans.DynamicSetText(false);
		pressRatio.value = DEFAULT_SLIDER_VAL;
		SetPressingTexts();
	}

	public void Init (bool isPurple) {
		SetGrapeColours(isPurple);
	}

	private void SetGrapeColours (bool isPurple) {
		topJuice.color = isPurple ? lightPurple : lightGreen;
		bottomJuice.color = isPurple ? darkPurple : darkGreen;
	}

	public void SetPressingTexts () {
		bottomJuice.fillAmount = pressRatio.value/10f;
		string currentFreeText = freeRunText.text;
		// Removes every digit, not only the old percentage, then inserts the new number where the
		// "%" stands. A text without "%" makes IndexOf return -1, and Insert then throws
		// ArgumentOutOfRangeException.
		string noNumbers = Regex.Replace(currentFreeText, "[0-9]", string.Empty);
		int posOfPercent = GetPercentPosition(noNumbers);
		// With slider value v, free-run is v*10 and pressed is 10*(10-v): v=7 gives 70% and 30%,
		// and the lower image fills to 0.7.
		int freeRunPercent = (int)pressRatio.value * 10;
		freeRunText.text = noNumbers.Insert(posOfPercent, freeRunPercent.ToString());
		string currentPressText = pressedText.text;
		string noNumPressed = Regex.Replace(currentPressText, "[0-9]", string.Empty);
		int posOfPercentPress = GetPercentPosition(noNumPressed);
		int pressedPercent = 10 * (10 - (int)pressRatio.value);
		pressedText.text = noNumPressed.Insert(posOfPercentPress, pressedPercent.ToString());
	}

	private int GetPercentPosition (string text) {
		return text.IndexOf(PERCENT);
	}

	public int GetPressedJuiceValue () {
		// The cast truncates the slider value; with the default of 9 this returns 1.
		return 10 - (int)pressRatio.value;
	}
}
