/*
 * Lets the player enter a bottle count for one grape type, capped at a given maximum. Init shows
 * the localised grape name and the "out of" text, with the cap replacing its % placeholder.
 * EndedQuantityInput parses the typed text, clamps it to the range 0 to cap, writes the clamped
 * value back and stores it in currentQuantity.
 */
using UnityEngine;
using UnityEngine.UI;

public class WineStore : MonoBehaviour {
	#region Fields

	private const string NAME_ID = "Name";
	private const string PERCENT = "%";

	[SerializeField]
	private Text wineType;
	[SerializeField]
	private InputField inputField;
	[SerializeField]
	private Text outOf;
	private int numOutOf;

	[HideInInspector]
	public int currentQuantity;

	#endregion

	#region BottleStore

	public void Init (GrapeTypes grapeType, int numberOutOf)
	{
		gameObject.SetActive(true);
		numOutOf = numberOutOf;
		wineType.text = Localisation.instance.GetText(grapeType + NAME_ID);
		outOf.text = Localisation.instance.GetText("OutOfId").Replace(PERCENT, numOutOf.ToString());
	}

	public void CloseWine ()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets only the field text; currentQuantity keeps its value until input ends again.
	/// </summary>
	public void Reset ()
	{
		inputField.text = "0";
	}

	public void EndedQuantityInput (string numEntered)
	{
		// For example, "abc" or "-3" becomes 0, and "12" with a cap of 10 becomes 10; the field is
		// rewritten to match.
		int numFromInput = 0;
		bool parsed = int.TryParse(numEntered, out numFromInput);
		if (!parsed || numFromInput < 0)
		{
			numFromInput = 0;
			inputField.text = string.Empty + numFromInput;
		}
		if(numFromInput > numOutOf)
		{
			numFromInput = numOutOf;
			inputField.text = string.Empty + numFromInput;
		}
		currentQuantity = numFromInput;
	}

	#endregion
}
