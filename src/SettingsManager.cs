/*
 * Controls a settings panel that hides itself at Start; each button handler plays the menu click
 * sound, then either opens one submenu or closes the panel together with all three submenus.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public void ReturnToMainMenu()
	{
		SFXManager.instance.PlayMenuButton();
		base.gameObject.SetActive(false);
		// Each submenu is deactivated here, since the Open handlers only ever activate them.
		this.languagesMenu.SetActive(false);
		this.audioMenu.SetActive(false);
		this.hotkeysMenu.SetActive(false);
	}

	public void OpenLanguages()
	{
		SFXManager.instance.PlayMenuButton();
		this.languagesMenu.SetActive(true);
	}

	public void OpenAudio()
	{
		SFXManager.instance.PlayMenuButton();
		this.audioMenu.SetActive(true);
	}

	public void OpenHotkeys()
	{
		SFXManager.instance.PlayMenuButton();
		this.hotkeysMenu.SetActive(true);
	}

	[SerializeField]
	private GameObject languagesMenu;

	[SerializeField]
	private GameObject audioMenu;

	[SerializeField]
	private GameObject hotkeysMenu;
}
