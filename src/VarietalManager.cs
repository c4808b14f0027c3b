/*
 * Shows the planting menu for a tile. InitVarietal records the tile, shows only the selector panel
 * that matches its soil type, and sets which varietal buttons can be pressed. A plant button
 * passes a grape index to Plant, which plants on the recorded tile and slides the menu down
 * through Activate(false). Availability is read from GameManager's planted varietals: when that
 * list holds exactly three entries, only their grape types stay pressable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VarietalManager : AbstractMenu {
	#region Fields

	[SerializeField]
	private GameObject loamSelector;
	[SerializeField]
	private GameObject claySelector;
	[SerializeField]
	private GameObject stonySelector;
	/// <summary>
	/// The tile the next Plant call plants on; it is replaced on each InitVarietal.
	/// </summary>
	private PlantingTiles currentTile;

	[SerializeField]
	private Button cabernetPlantButton;
	[SerializeField]
	private Button chardonnayPlantButton;
	[SerializeField]
	private Button sauvignonPlantButton;
	[SerializeField]
	private Button merlotPlantButton;
	[SerializeField]
	private Button syrahPlantButton;
	[SerializeField]
	private Button pinotPlantButton;

	#endregion

	#region Unity

	private void Awake ()
	{
		vertSlider = GetComponent<UpDownSlider>();
		DeactivateAll();
	}

	#endregion

	#region SetselectorMenu

	private void DeactivateAll ()
	{
		loamSelector.SetActive(false);
		claySelector.SetActive(false);
		stonySelector.SetActive(false);
	}

	public void InitVarietal (PlantingTiles tile)
	{
		TileTypes tileType = tile.tileType;
		currentTile = tile;
		// All three panels are cleared first so only the new tile's panel shows. An unrecognised
		// type leaves every panel hidden and only logs.
		DeactivateAll();
		switch (tileType)
		{
			case TileTypes.Loam:
				loamSelector.SetActive(true);
				break;
			case TileTypes.Clay:
				claySelector.SetActive(true);
				break;
			case TileTypes.Stony:
				stonySelector.SetActive(true);
				break;
			default:
				print ("Unrecognised tile type: " + tileType.ToString());
				break;
		}
		SetVarietalAvailability();
	}

	private void SetVarietalAvailability()
	{
		// Enable all buttons
		cabernetPlantButton.interactable = true;
		chardonnayPlantButton.interactable = true;
		sauvignonPlantButton.interactable = true;
		merlotPlantButton.interactable = true;
		syrahPlantButton.interactable = true;
		pinotPlantButton.interactable = true;

		// Once three varietals are planted, disable the ones not yet planted
		List<GrapeTypes> plantedGrapeTypes = GameManager.instance.plantedVarietals.Select(x => x.grapeType).ToList();
		// Only a count of exactly three restricts the buttons; any other count leaves all six
		// enabled.
		if (plantedGrapeTypes.Count == 3)
		{
			List<GrapeTypes> unplantedTypes = GetUnplantedTypes(plantedGrapeTypes);

			foreach (GrapeTypes grapeType in unplantedTypes)
			{
				switch (grapeType)
				{
					case GrapeTypes.Cabernet:
						cabernetPlantButton.interactable = false;
						break;
					case GrapeTypes.Chardonnay:
						chardonnayPlantButton.interactable = false;
						break;
					case GrapeTypes.Merlot:
						merlotPlantButton.interactable = false;
						break;
					case GrapeTypes.Pinot:
						pinotPlantButton.interactable = false;
						break;
					case GrapeTypes.Sauvignon:
						sauvignonPlantButton.interactable = false;
						break;
					case GrapeTypes.Syrah:
						syrahPlantButton.interactable = false;
						break;
					default:
						break;
				}
			}
		}
	}

	/// <summary>
	/// Returns every enum value minus the planted ones. For example, with Cabernet, Merlot and
	/// Syrah planted, the result includes Chardonnay, Sauvignon and Pinot, whose buttons are then
	/// disabled.
	/// </summary>
	private List<GrapeTypes> GetUnplantedTypes(List<GrapeTypes> plantedGrapeTypes)
	{
		List<GrapeTypes> grapeTypes = ((GrapeTypes[])System.Enum.GetValues(typeof(GrapeTypes))).ToList();
		return grapeTypes.Except(plantedGrapeTypes).ToList();
	}

	/// <summary>
	/// The int is cast straight to GrapeTypes, so the value sent by each button must match the
	/// enum's numeric values.
	/// </summary>
	public void Plant(int grapeType)
	{
		SFXManager.instance.PlayGameButton();
		GrapeTypes plantType = (GrapeTypes)grapeType;
		currentTile.PlantOnTile(plantType);
		Cancel();
	}

	public void Cancel()
	{
		Activate(false);
	}

	/// <summary>
	/// Opening activates the object before sliding, since an inactive object's Animator does not
	/// play. Closing leaves the object active and only slides down, which re-enables screen buttons
	/// and unpauses time once the slide ends.
	/// </summary>
	public void Activate(bool activate)
	{
		if (activate)
		{
			gameObject.SetActive(true);
			vertSlider.SlideUp();
			isOpen = true;
		}
		else
		{
			vertSlider.SlideDown();
			isOpen = false;
		}
	}
	#endregion
}
