/*
 * Checks whether a host answers a WWW request, using a coroutine on a throwaway GameObject that
 * Create makes and that destroys itself once it has reported.
 */
using System;
using UnityEngine;
using System.Collections;

public class ConnectionTester : MonoBehaviour
{
	public ConnectionTester ()
	{
	}
	
	public static ConnectionTester Create ()
	{
		GameObject go = new GameObject ();
		return go.AddComponent<ConnectionTester> ();
	}
	
	public void TestInternetConnection (string host, Action<bool> handler)
	{
		StartCoroutine (_CheckCoroutine (host, handler));
	}
	
	private IEnumerator _CheckCoroutine (string host, Action<bool> handler)
	{	
		WWW www = new WWW (host);
		// Resumes once the request finishes; the handler then gets true only if no error text was
		// set.
		yield return www;

		// Invoke handler
		handler (string.IsNullOrEmpty (www.error));
		if (!string.IsNullOrEmpty (www.error))
		{
			Debug.Log ("erorr is " + www.error); 
		}
		// Destroy
		Destroy (this.gameObject);
	}
}
