/*
 * Sets up a crushing method's panel each time it is enabled, choosing between the crush button and
 * an unlock button. Traditional uses the level 2 unlock button and Motorised uses the level 3 one;
 * any other method keeps the crush button shown. canUnlockMethod and methodIsLocked decide which
 * button appears and whether it can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrushingInfo : MonoBehaviour 
{
	public CrushingMethods method;
	public int tanninInc;
	public float durationPerVarietal;
	public Sprite illustration;
	public GameObject lockedText;
	public bool canUnlockMethod;
	public bool methodIsLocked;

	public Button crushButton;
	public Button level2Button; //unlock lvl 2
	public Button level3Button; //unlock lvl3


	private void OnEnable() 
	{
		// Default state: crush available and both unlock buttons hidden; the branches below
		// override it.
		crushButton.gameObject.SetActive(true);
		level2Button.gameObject.SetActive(false);
		level3Button.gameObject.SetActive(false);

		if(method == CrushingMethods.Traditional)
		{

			if(canUnlockMethod) //able to unlock 2nd lvl
			{
				lockedText.SetActive(false);
				// Unlockable but still locked: the level 2 button can be pressed in place of
				// crush. Once unlocked, crush stays shown.
				if(methodIsLocked) // lvl 2 Unlock
				{
					level2Button.gameObject.SetActive(true);
					level2Button.interactable = true;
					crushButton.gameObject.SetActive(false);
				}
				else
				{
					level2Button.gameObject.SetActive(false);
				}
			}
			else //NOT able to
			{
				// Not yet unlockable: the locked text shows and the unlock button appears greyed
				// out.
				lockedText.SetActive(true);
				level2Button.gameObject.SetActive(true);
				level2Button.interactable = false;
				crushButton.gameObject.SetActive(false);

			}
		}
		else if(method == CrushingMethods.Motorised)
		{
			if(canUnlockMethod) //able to unlock 3rs lvl
			{
				lockedText.SetActive(false);
				if(methodIsLocked) // lvl 3 Unlock
				{
					level3Button.gameObject.SetActive(true);
					level3Button.interactable = true;
					crushButton.gameObject.SetActive(false);
				}
				else
				{
					level3Button.gameObject.SetActive(false);
				}
			}
			else //NOT able to
			{
				lockedText.SetActive(true);
				level3Button.gameObject.SetActive(true);
				level3Button.interactable = false;
				crushButton.gameObject.SetActive(false);

			}
		}
	}
}
