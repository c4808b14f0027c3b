/*
 * Shows a vine by activating its object when Grow is called.
 */
using UnityEngine;

public class EmptyVine : MonoBehaviour {
	public void Grow()
	{
		gameObject.SetActive( true );
	}
}
