/*
 * Passes a click on to VisualCellarManager's chateau click handler.
 */
using UnityEngine;

public class CellarButton : MonoBehaviour
{

	public void OpenCellar()
	{
		VisualCellarManager.instance.ClickedChateau();
	}
}
