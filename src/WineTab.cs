/*
 * One tab of the wine view. It shows a wine's acidity, sweetness, tannins and body as sliders and
 * numbers, and switches its sprite and content box when selected. InitWineTab must run before the
 * other wine methods, since they read the wine it stores. UpdateWine and SetBarrelType pass
 * changes straight to the wine without refreshing the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class WineTab : MonoBehaviour {
	#region Fields

	private const string NAME_ID = "Name";

	[SerializeField]
	private Slider acidity;
	[SerializeField]
	private Slider sweetness;
	[SerializeField]
	private Slider tannins;
	[SerializeField]
	private Slider body;
	[SerializeField]
	private Text acidityVal;
	[SerializeField]
	private Text sweetnessVal;
	[SerializeField]
	private Text tanninsVal;
	[SerializeField]
	private Text bodyVal;

	[SerializeField]
	private SetTranslatedText wineName;

	[SerializeField]
	private GameObject wineBox;

	[SerializeField]
	private Sprite tabOn;
	[SerializeField]
	private Sprite tabOff;
	private Image tabImage;

	[SerializeField]
	private ScreenSwipe sSwipe;

	private Wine wine;

	#endregion

	#region Unity

	private void Awake ()
	{
		tabImage = GetComponent<Image>();
	}

	#endregion

	#region WineTab

	public void InitWineTab (Wine varietalWine, bool selectThisTab)
	{
		gameObject.SetActive(true);
		wine = varietalWine;
		// Builds a localisation key from the enum name plus a suffix, such as "SyrahName", then
		// asks the text component to refresh.
		wineName.id = wine.grapeType.ToString() + NAME_ID;
		wineName.DynamicSetText(true);
		SetSliders();
		SelectTab(selectThisTab);
	}

	public int GetNumBarrels ()
	{
		return wine.numBarrels;
	}

	public ScreenSwipe GetSSwipe ()
	{
		return sSwipe;
	}

	private void SetSliders()
	{
		Characteristics characteristics = wine.characteristics;
		acidity.value = characteristics.acidity;
		sweetness.value = characteristics.sweetness;
		tannins.value = characteristics.tannins;
		body.value = characteristics.body;

		acidityVal.text = characteristics.acidity.ToString();
		sweetnessVal.text = characteristics.sweetness.ToString();
		tanninsVal.text = characteristics.tannins.ToString();
		bodyVal.text = characteristics.body.ToString();
	}

	/// <summary>
	/// The sliders keep their old values, because SetSliders runs only from InitWineTab.
	/// </summary>
	public void UpdateWine(int addAcidity, int addSweetness, int addTannins, int addBody)
	{
		wine.UpdateCharacteristics(addAcidity, addSweetness, addTannins, addBody);
	}

	public void SetBarrelType(BarrelTypes barrelType)
	{
		wine.SetBarrelType(barrelType);
	}

	/// <summary>
	/// Selected shows the on sprite and the wine box; otherwise the off sprite is shown and the box
	/// is hidden.
	/// </summary>
	public void SelectTab(bool selectTab)
	{
		if(selectTab)
		{
			tabImage.sprite = tabOn;
			wineBox.SetActive(true);
		}
		else
		{
			tabImage.sprite = tabOff;
			wineBox.SetActive(false);
		}
	}

	public bool IsPurple()
	{
		// Before InitWineTab sets a wine, this reports true.
		return wine == null ? true : wine.isPurple;
	}

	#endregion
}
