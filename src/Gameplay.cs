using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Gameplay controller
/// </summary>
public class Gameplay : MonoBehaviour
{
	#region variables

	/// <summary>
	/// Root camera transform (used ot play the sounds)
	/// </summary>
	public Transform cameraTransform;

	/// <summary>
	/// Bad target killed sound
	/// </summary>
	public AudioClip badDeath;

	/// <summary>
	/// In the wrong place target killed
	/// </summary>
	public AudioClip goodDeath;

	/// <summary>
	/// Wood splash prefab (particle system)
	/// </summary>
	public GameObject woodSplashPrefab;

	/// <summary>
	/// Projectile prefab
	/// </summary>
	public Rigidbody projectilePrefab;

	/// <summary>
	/// Plus sign prefab
	/// </summary>
	public Transform plusPointsSignPrefab;

	/// <summary>
	/// Minus sign prefab
	/// </summary>
	public Transform minusPointsSignPrefab;

	/// <summary>
	/// AR targets array
	/// </summary>
	public Transform[] enemiesPrefabs;

	/// <summary>
	/// AR targets array
	/// </summary>
	public Transform[] friendsPrefabs;

	/// <summary>
	/// Vertical marker pivot adjust
	/// </summary>
	public Transform verticalMarkerPivot;

	/// <summary>
	/// Aim pivot target
	/// </summary>
	/// <value>
	/// The target.
	/// </value>
	public TargetPivot[] pivots;

	/// <summary>
	/// Marker handlers
	/// </summary>
	public TrackableEventHandler[] markerHandlers;

	/// <summary>
	/// Game objects container
	/// </summary>
	public GameObject gameObjects;

	/// <summary>
	/// Pause button
	/// Hidden when pause menu shown
	/// </summary>
	public GameObject pauseButton;

	/// <summary>
	/// Vizir target
	/// </summary>
	public UISprite aim;

	/// <summary>
	/// Point this marker hint
	/// </summary>
	public UISprite hint;

	/// <summary>
	/// Fire pad 
	/// </summary>
	public UISprite firePad;

	/// <summary>
	/// Score label
	/// </summary>
	public UILabel scoreLabel;

	/// <summary>
	/// Timer label
	/// </summary>
	public UILabel timerLabel;

	/// <summary>
	/// Countdown before the game starts
	/// </summary>
	public UILabel countdownLabel;

	/// <summary>
	/// Pause menu reference
	/// </summary>
	public LeaderboardPanel pauseMenu;

	/// <summary>
	/// Round duration in seconds
	/// </summary>
	private float roundDuration = 59;

	/// <summary>
	/// Last fire time
	/// </summary>
	private float timeOfFire = 0f;

    /// <summary>
    /// Returns value > 0 if the round is running
    /// </summary>
    public int roundTimer { get; private set; }

    /// <summary>
	/// Gets a value indicating whether this <see cref="Gameplay"/> is running the round.
	/// </summary>
	/// <value>
	/// <c>true</c> if round is running; otherwise, <c>false</c>.
	/// </value>
	public bool isRoundRunning { get; private set; }

	/// <summary>
	/// Gets a value indicating whether this <see cref="Gameplay"/> is runnigg or stopped.
	/// </summary>
	/// <value>
	/// <c>true</c> if is runnigg or stopped; otherwise, <c>false</c>.
	/// </value>
	public bool isRoundPaused { get; private set; }

	/// <summary>
	/// Is the main marker found
	/// </summary>
	private bool markerFound = false;

	/// <summary>
	/// Is camera flash light enabled
	/// </summary>
	private bool cameraFlashIsOn = false;

	/// <summary>
	/// Players score
	/// </summary>
	private int score;

	#endregion

	/// <summary>
	/// Turn on or off the gameplay
	/// </summary>
	public void ToggleStartStop()
	{
		// Stop the game if necessary
		if (isRoundRunning)
		{
			EndRound();
		}
		// Start gameplay
		else
		{
			StartRound();
		}
	}

	/// <summary>
	/// Restarts the round
	/// </summary>
	public void RestartRound()
	{
		EndRound();
		StartRound();
	}

	/// <summary>
	/// Starts the round
	/// </summary>
	public void StartRound()
	{
		if (isRoundRunning)
		{
			return;
		}
		// Close pause menu
		pauseMenu.Hide();
		// Show gameplay counters
		scoreLabel.enabled = true;
		timerLabel.enabled = true;

		// flag round as running
		isRoundRunning = true;
		isRoundPaused = false;

		StartCoroutine(_SpawnCoroutine());
		StartCoroutine(_RoundTimerCoroutine());
	}

	/// <summary>
	/// Ends the round
	/// </summary>
	public void EndRound()
	{
		PauseRound();

        // Clear all the pivots
        foreach (var pivot in pivots)
        {
            pivot.Clear();
        }
		score = 0;
		roundTimer = 0;
		isRoundPaused = false;
	}

	/// <summary>
	/// Pauses the round
	/// </summary>
	public void PauseRound()
	{
		StopAllCoroutines();
        // Clear all the pivots
        foreach (var pivot in pivots)
        {
            pivot.Clear();
        }

		isRoundRunning = false;
		isRoundPaused = true;
		scoreLabel.enabled = false;
		timerLabel.enabled = false;
	}

	/// <summary>
	/// Pauses the round and shows pause menu (Leaderboard)
	/// </summary>
	public void GotoPauseMenu()
	{
		PauseRound();
		pauseMenu.ShowWithPause();
	}

	/// <summary>
	/// Goto main menu
	/// </summary>
	public void GotoMainMenu()
	{
		UI.ShowSpinner();
		EndRound();
		Application.LoadLevelAsync("MainMenu");
	}

	/// <summary>
	/// Turns on and off the flash light
	/// </summary>
	public void ToggleCameraFlash()
	{
		// Toggle camera flash
		cameraFlashIsOn = !cameraFlashIsOn;
		CameraDevice.Instance.SetFlashTorchMode(cameraFlashIsOn);
	}

	/// <summary>
	/// Manages round duration counter
	/// Shows pause menu on round end
	/// </summary>
	/// <returns>The timer coroutine.</returns>
	private IEnumerator _RoundTimerCoroutine()
	{
		while(roundTimer < roundDuration)
		{
			roundTimer++;
			yield return new WaitForSeconds(1);
		}
		if (DataManager.currentPlayer != null)
		{
			DataManager.currentPlayer.score = score;
		}
		EndRound();
		if (DataManager.currentSession != null)
		{
			// Update players score on server
			UI.ShowSpinner();
			DataManager.SubmitScore(DataManager.currentPlayer.score, DataManager.currentSession, (success) =>
			{
				if (success)
				{
					DataManager.RequestLeaderboard(DataManager.currentSession, (lb) =>
					{
						pauseMenu.ShowWithResults(DataManager.currentPlayer, lb);
						UI.HideSpinner();
					});
				}
				else
				{
					Debug.LogError("Failed to submit the score");
					UI.HideSpinner();
					// Show empty pause menu
					pauseMenu.ShowWithPause();
				}
			});
		}
		else
		{
			// Show empty pause menu
			pauseMenu.ShowWithPause();
		}
	}

	/// <summary>
	/// Manages the targets
	/// </summary>
	/// <returns>Coroutine enumerator</returns>
	private IEnumerator _SpawnCoroutine()
	{
		// Create new enemy every 0.3 - 1.5 seconds
		while(true)
		{
			// Wait random time
			yield return new WaitForSeconds(UnityEngine.Random.Range(.3f, 1.5f));

			// Choose random empty pivot
			TargetPivot pivot = null;
			while (pivot == null || pivot.hasTarget)
			{
				pivot = pivots[UnityEngine.Random.Range(0, pivots.Length)];
				yield return null;
			}

			// Choose random target
			Transform prefab = null;
			int points = 0;
			if(Mathf.FloorToInt(UnityEngine.Random.value * 10) % 2 == 0)
			{
				// Create bad pivor with random prefab, animate pivot, add hit handler
				points = 10;
				prefab = enemiesPrefabs[UnityEngine.Random.Range(0, enemiesPrefabs.Length)];
			}
			else
			{
				// Create good pivor with random prefab, animate pivot, add hit handler
				points = -20;
				prefab = friendsPrefabs[UnityEngine.Random.Range(0, friendsPrefabs.Length)];
			}

			// Show target and subscribe for its destroy
			pivot.ShowTarget(prefab, points);
			pivot.onTargetDestroy = (tp, pts) =>
			{
				Vector3 offset = gameObjects.transform.rotation * new Vector3(0f, .1f, 0f);

				// Show splash
				GameObject splash = Instantiate(woodSplashPrefab, tp.target.position + offset, gameObjects.transform.rotation
				                                  ) as GameObject;
				Destroy(splash, 1f);

				score = (int)Mathf.Clamp(score + pts, 0, Single.MaxValue);

				// Play sound
				cameraTransform.audio.Stop();
				Transform pointsSign;
				if (pts > 0)
				{
					pointsSign = plusPointsSignPrefab;
					cameraTransform.audio.PlayOneShot(badDeath);
				}
				else
				{
					pointsSign = minusPointsSignPrefab;
					cameraTransform.audio.PlayOneShot(goodDeath);
				}

				// Spawn sign
				Transform so = Instantiate(pointsSign, tp.target.position + offset * 4, gameObjects.transform.rotation) as Transform;
				Destroy(so.gameObject, 1f);
			};
		}
	}

	/// <summary>
	/// Fire a projectile
	/// </summary>
	public void Fire()
	{
		// Throttle firing speed
		if(Mathf.Abs(Time.time - timeOfFire) > .4f)
		{
			timeOfFire = Time.time;
	
			// Play sound
			cameraTransform.audio.Play();

			// Create projectile at camera point, apply force and remove it after 3 seconds since fire
			Rigidbody bullet = Instantiate(projectilePrefab, cameraTransform.position, Quaternion.identity) as Rigidbody;
			bullet.AddForce(cameraTransform.forward * 40, ForceMode.Impulse);
			Destroy(bullet.gameObject, 3f);
		}
	}

	// Use this for initialization
	void Start ()
	{
		UI.ShowPopup(Localization.instance.Get("Hello\nThe aim is shooting bad characters to save Panda, Child and Granny\nHave fun"));

		// Log debug informaton
		if (DataManager.currentPlayer != null)
		{
			Debug.Log("Current player: " + DataManager.currentPlayer);
		}
		else
		{
			Debug.LogError("Current player is null!");
		}
		if (DataManager.currentSession != null)
		{
			Debug.Log("Current session: " + DataManager.currentSession);
		}
		else
		{
			Debug.Log("Session is null. Playing in training mode");
		}

		// Start round
		StartRound();

		// Setup AR makrers
		foreach (var handler in markerHandlers)
		{
			handler.OnTrackingFound = (h) =>
			{
				// Setup targeting
				markerFound = true;
				if (h.orientation == TrackableEventHandler.Orientation.Horizontal)
				{
					gameObjects.transform.rotation = Quaternion.identity;
					gameObjects.transform.position = Vector3.zero;
				}
				else
				{
					gameObjects.transform.rotation = verticalMarkerPivot.rotation;
					gameObjects.transform.position = verticalMarkerPivot.position;
				}

				if (h.orientation == TrackableEventHandler.Orientation.Horizontal)
				{
					this.gameObjects.transform.rotation = Quaternion.AngleAxis(0f, new Vector3(1f, 0f, 0f));
				}
				else
				{
					this.gameObjects.transform.rotation = Quaternion.AngleAxis(90f, new Vector3(1f, 0f, 0f));
				}
			};

			handler.OnTrackingLost = (h) =>
			{
				markerFound = false;
			};
		}
		this.aim.gameObject.SetActive(false);
		this.firePad.gameObject.SetActive(false);
		this.hint.gameObject.SetActive(true);
		this.gameObjects.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		gameObjects.SetActive(this.markerFound && !pauseMenu.gameObject.activeSelf);
		aim.gameObject.SetActive(this.markerFound && !pauseMenu.gameObject.activeSelf);
		firePad.gameObject.SetActive(this.markerFound && !pauseMenu.gameObject.activeSelf);
		hint.gameObject.SetActive(!this.markerFound && !pauseMenu.gameObject.activeSelf);
		pauseButton.SetActive(!pauseMenu.gameObject.activeSelf);

		scoreLabel.text = Localization.instance.Get("Score") + ": " + score;
		// Update timer label
		timerLabel.text = "" + (roundTimer / 60) + ":" + (roundTimer < 10 ? "0": string.Empty) + (roundTimer % 60);

		if (!this.markerFound)
		{
			this.PauseRound();
		}
		else if(!pauseMenu.gameObject.activeSelf && isRoundPaused)
		{
			StartRound();
		}
	}
}
