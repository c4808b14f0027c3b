/*
 * Forwards a UI button press to open the chateau upgrade menu, passing false.
 */
using UnityEngine;

public class ChateauUpgradeButton : MonoBehaviour
{
	public void OpenChateauUpgradeMenu()
	{
		ChateauUpgrade.instance.OpenChateauUpgrade( false );
	}
}
