/*
 * Switches one cellar tab between selected and unselected, changing its sprite and showing or
 * hiding its scroll area and scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellarTab : MonoBehaviour 
{
	[SerializeField] GameObject scrollableArea;
	[SerializeField] GameObject scrollbar;
	[SerializeField] Sprite tabOn;
	[SerializeField] Sprite tabOff;

	Image tabImage;

	void Awake()
	{
		tabImage = GetComponent<Image>();
	}

	public void SelectTab(bool selectTab)
	{
		//If user skips tutorial before tab is activated, will benull here.
		if (tabImage == null)
		{
			tabImage = GetComponent<Image>();
		}

		// Selecting shows this tab's list and scrollbar; deselecting hides both.
		if(selectTab)
		{
			tabImage.sprite = tabOn;
			scrollableArea.SetActive(true);
			scrollbar.SetActive(true);
		}
		else
		{
			tabImage.sprite = tabOff;
			scrollableArea.SetActive(false);
			scrollbar.SetActive(false);
		}
	}
}
