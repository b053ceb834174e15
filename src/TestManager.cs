/*
 * Shows a scrolling NGUI list of cinema cells. FillContent logs in when no player exists, then
 * builds one cell and label per cinema from DataManager.cinemas; if no hall of any cinema has a
 * session, or login fails, a popup is shown and the player logged out, otherwise the given
 * CellData is told to animate. The tween methods slide the panel by one screen width, and
 * subclasses override CreateCells to list other items.
 */
using UnityEngine;
using System;
using System.Linq;

public class TestManager : MonoBehaviour
{
	public UILabel playerLabel;

	/// <summary>
	/// Cell item
	/// That is yet inactive will be active duoring filling
	/// and deactivate after this
	/// </summary>
	public GameObject m_CellPrefab;

	/// <summary>
	/// Cell text label
	/// </summary>
    public GameObject m_LabelPrefab;

	/// <summary>
	/// Cinemas cell group
	/// </summary>
	public TestManager cinemasGroup;

	/// <summary>
	/// Hals cell group
	/// </summary>
	public TestManager_2 hallsGroup;

	/// <summary>
	/// Sesions cell group
	/// </summary>
	public TestManager_3 sessionsGroup;

	/// <summary>
	/// Поменять пользователя
	/// </summary>
	public void Logout()
	{
		// Logout user
		DataManager.Logout();
		this.playerLabel.gameObject.SetActive(false);

		// Launch scene
		UI.ShowSpinner();
		Application.LoadLevelAsync("MainMenu");
	}

	void Start ()
	{
		if (DataManager.currentPlayer != null)
		{
			playerLabel.gameObject.SetActive(true);
			playerLabel.text = DataManager.currentPlayer.name;
		}
		// Moves the panel a screen width right and half a height up, then clips it to a third of
		// the screen width by the full height, centred half a height down.
		transform.localPosition += new Vector3(Screen.width, Screen.height/2f, 0);
		GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -Screen.height/2, Screen.width/3, Screen.height);
	}

    /// <summary>
    /// Fill grid with data
    /// </summary>
    public void FillContent(CellData cd)
    {
		UI.ShowSpinner();

		// Register user if necessary
		Action<bool> afterLogin = (success) =>
		{
			// Runs after login, or at once with true when a player exists; the spinner is hidden
			// either way.
			UI.HideSpinner();
			if(success)
			{
				// Clones copy the template's active state, so the template is active only while
				// cells are made.
				m_CellPrefab.SetActive(true);
				CreateCells();
				m_CellPrefab.SetActive(false);

				// Check if current has big and has session
				Debug.Log("Cells: " + this.transform.childCount + "\nCinemas " + DataManager.cinemas.Count());

				// The nested loops stop at the first session found; only whether any session
				// exists matters.
				var hasSessioins = false;
				foreach(var cinema in DataManager.cinemas)
				{
					foreach (var hall in cinema.halls)
					{
						foreach(var session in hall.sessions)
						{
							hasSessioins = true;
							break;
						}
						if (hasSessioins == true) break;
					}
					if (hasSessioins == true) break;
				}

				if (hasSessioins == false)
				{
					// Data is empty
					// Show Popup

					UI.ShowPopup(Localization.instance.Get("Sorry, there are no price games available now. Please try again later!"));
					DataManager.Logout();
				}
				else
				{
                    cd.animate(false);
				}

			}
			else
			{
				// Server error
				UI.ShowPopup("Server error");

				DataManager.Logout();
			}
			
			// Prepare label
			if (DataManager.currentPlayer != null)
			{
				playerLabel.gameObject.SetActive(true);
				playerLabel.text = DataManager.currentPlayer.name;
			}
		};

        // Register player
        if (DataManager.currentPlayer == null)
        {
            DataManager.Login(afterLogin);
        }
        else
        {
			afterLogin(true);
        }
    }


	void Update ()
	{
		// Keeps the scrolled content within the panel bounds every frame.
		GetComponent<UIScrollView> ().RestrictWithinBounds (true);
	}
    

    public void ClearCells()
    {
        // Goes from the last child down so destroying children does not shift indices still to
        // visit.
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(this.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Stacks cells downward a fifth of the screen height apart, each label 38% of that step below
    /// its cell, a third of it tall and at depth 1. On a 1000-pixel screen the third cell sits at y
    /// = -400 and its label at y = -476.
    /// </summary>
    public virtual void CreateCells() 
    {
		int i = 0;
		foreach(Cinema cinema in DataManager.cinemas)
		{
            // Create cells
            GameObject cell = Instantiate(m_CellPrefab) as GameObject;
            GameObject labelCell = Instantiate(m_LabelPrefab) as GameObject;
            cell.name = "CellItem_Cinema: " + cinema.name;
            labelCell.name = "LableItem_Cinema: " + cinema.name;

            var label = labelCell.GetComponent<UILabel>();
            label.text = cinema.name;
			
            cell.transform.parent = this.transform;
            labelCell.transform.parent = this.transform;

            var _height = Screen.height/5;

			cell.transform.localScale = new Vector3 (0.8f, 1, cell.transform.localScale.z);
            labelCell.transform.localScale = new Vector3(0.8f, 1, labelCell.transform.localScale.z);

			cell.transform.localPosition = new Vector3(0, -i * _height, cell.transform.localPosition.z);
            labelCell.transform.localPosition = cell.transform.localPosition - new Vector3(0, _height*3.8f/10, 0);
            labelCell.GetComponent<UILabel>().height = _height/3;
            labelCell.GetComponent<UILabel>().depth = 1;

            cell.GetComponent<CellData>().SetObject(cinema);

			i++;
		}
	}

    /// <summary>
    /// Only resets the tween start to the current position; nothing plays.
    /// </summary>
    public virtual void DestroyAnimator()
    {
        TweenPosition tween = this.GetComponent<TweenPosition>();
        tween.from = this.transform.localPosition;
    }

    public virtual void AnimateToLeft()
    {
        TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
        // Ignored while a slide is running, so slides never overlap.
        if (tween.enabled == true)
        {
            return;
        }
        tween.from = this.transform.localPosition;
        // The goal is relative to the current position, so each call slides one more screen width.
        tween.to = this.transform.localPosition - new Vector3(Screen.width, 0, 0);
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public void AnimateToRight()
    {
        TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
        if (tween.enabled == true)
        {
            return;
        }
        tween.from = this.transform.localPosition;
        tween.to = this.transform.localPosition + new Vector3(Screen.width, 0, 0);
        tween.ResetToBeginning();
        tween.PlayForward();
    }
    
}
