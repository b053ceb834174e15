/*
 * Destroys the object of any collider that enters this object's trigger.
 */
using UnityEngine;

public class ProjectileCatch : MonoBehaviour
{
	public ProjectileCatch ()
	{
	}

	void OnTriggerEnter (Collider coll)
	{
		Debug.Log ("Catch");
		Destroy (coll.gameObject);
	}
}
