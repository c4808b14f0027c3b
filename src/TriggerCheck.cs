/*
 * Sets exitingTrigger to true when any collider leaves this trigger and to false when one enters,
 * logging each event.
 */
using UnityEngine;

public class TriggerCheck : MonoBehaviour
{
	[ HideInInspector ]
	public bool exitingTrigger = false;

	void OnTriggerExit( Collider other )
	{
		exitingTrigger = true;
		print( "exiting" );
	}

	void OnTriggerEnter( Collider other )
	{
		exitingTrigger = false;
		print( "entering" );
	}
}
