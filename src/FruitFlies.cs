/*
 * Shows and plays this object's particle effect, or stops and hides it, with isPlaying recording
 * which of the two ran last.
 */
using UnityEngine;

public class FruitFlies : MonoBehaviour {
	private ParticleSystem flies;

	[HideInInspector]
	public bool isPlaying = false;

	void Awake()
	{
		flies = GetComponent<ParticleSystem>();
	}

	public void StartFlies()
	{
		gameObject.SetActive( true );
		flies.Play();
		isPlaying = true;
	}

	public void StopFlies()
	{
		isPlaying = false;
		flies.Stop();
		gameObject.SetActive( false );
	}
}
