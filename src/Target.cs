/*
 * Reports every trigger entry to the onHit callback, passing itself.
 */
using System;
using UnityEngine;

public class Target : MonoBehaviour
{
	public Target ()
	{
	}

	public Action<Target> onHit;

	void OnTriggerEnter (Collider coll)
	{
		onHit (this);
	}
	
}
