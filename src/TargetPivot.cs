using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Animates AR target visibility and calls handler when target hit
/// </summary>
public class TargetPivot : MonoBehaviour
{
	#region variables
	
	/// <summary>
	/// Called when target hit
	/// </summary>
	public Action<TargetPivot, int> onTargetDestroy;

	/// <summary>
	/// Progress animation start point
	/// </summary>
	public Transform start;

	/// <summary>
	/// Progress animation end point
	/// </summary>
	public Transform finish;

	private float animationDuration = 0.3f;

	#endregion
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="TargetPivot"/> has target.
	/// </summary>
	/// <value>
	/// <c>true</c> if has target; otherwise, <c>false</c>.
	/// </value>
	public bool hasTarget
	{
		get
		{
			return target != null;
		}
	}

	/// <summary>
	/// Gets the target.
	/// </summary>
	/// <value>
	/// The target.
	/// </value>
	public Transform target { get; private set; }

	public void Clear()
	{
		// Destroy current target
		if(this.target)
		{
			StopAllCoroutines();
			Destroy(target.gameObject);
			this.target = null;
		}
	}
	
	/// <summary>
	/// Shows the target.
	/// </summary>
	/// <param name='target_prefab'>
	/// Prefab to show
	/// </param>
	public void ShowTarget(Transform target_prefab, int score)
	{
		if(!hasTarget)
		{
			// Create target
			target = Instantiate(target_prefab) as Transform;
			target.parent = this.transform;
			target.localRotation = Quaternion.identity;

			// Make sure collider exists
			target.gameObject.AddComponent<BoxCollider>().isTrigger = true;

			// Add callbacks
			target.gameObject.AddComponent<Target>().onHit = (t) =>
			{
				if(t.transform != this.target) return;
				this.onTargetDestroy(this, score); 
				this.Clear();
			};

			// Start target animation
			StartCoroutine(_ProgressAnimationCoroutine());
		}
	}

	/// <summary>
	/// Animates the progress animation
	/// </summary>
	/// <returns>Coroutine</returns>
	private IEnumerator _ProgressAnimationCoroutine()
	{
		if(target == null)
		{
			Debug.LogError("Trying to play animation with null target");
			yield break;
		}
		float elapsed_time = 0f;
		while(target && (target.position - finish.position).magnitude > 0.01f)
		{
			target.position = Vector3.Lerp(start.position, finish.position, elapsed_time / animationDuration);
			elapsed_time = Mathf.Clamp(elapsed_time + Time.deltaTime, 0f, 1f);
			yield return null;
		}
		yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));

		elapsed_time = 0f;
		while(target && (target.position - start.position).magnitude > 0.01f)
		{
			target.position = Vector3.Lerp(finish.position, start.position, elapsed_time / animationDuration);
			elapsed_time = Mathf.Clamp(elapsed_time + Time.deltaTime, 0f, 1f);
			yield return null;
		}

		Clear();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
