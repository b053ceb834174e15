/*
 * A UI cell component that is bound to a Cinema, Hall or Session through SetObject. SetObject
 * stores the cell's name and its child items. ReplaceItems fills a shared scroll panel with the
 * halls of the bound cinema or the sessions of the bound hall, then slides the configured
 * TestManager panels left. A static animated flag blocks new slides until Animated is called.
 * LoadGameScene opens the Gameplay scene, either for a session close enough to its start or with
 * no session for training.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CellData : MonoBehaviour {

	[HideInInspector]
	public object m_Object;
	public string m_name;
	private IEnumerable<System.Object> items;
	public GameObject m_ScrollPrefab;
	public TestManager[] m_AnimationObjects;
	/// <summary>
	/// Shared by every cell. animate clears it before starting a slide, and Animated sets it again,
	/// so taps made during a slide are ignored.
	/// </summary>
	public static bool animated = true;

	/// <summary>
	/// The switch compares the runtime type's full name, so a subclass or any other type falls to
	/// default. In that case m_name keeps its previous value and items becomes null.
	/// </summary>
	public void SetObject(System.Object obj) {
		m_Object = obj;
		switch (obj.GetType().ToString()) {
		case "Cinema":
			m_name = (m_Object as Cinema).name;
			items = (m_Object as Cinema).halls;
			break;
		case "Hall":
			m_name = (m_Object as Hall).name;
			items = (m_Object as Hall).sessions;
			break;
		case "Session":
			m_name = (m_Object as Session).name;
			items = null;
			break;
		default:
			items = null;
			break;
		}
	}

	static Dictionary<string, int> animationCounter;
	static Dictionary<string, int> buttonCounter;

	void Start () {

	}

	public IEnumerable<System.Object> GetItems() {
		return items;
	}

	public void GotoPlay () {
		GameObject.Find ("ScrollPanelCinemas").GetComponent<TestManager>().FillContent(this);
	}
	
	public void GotoTraining () {
		LoadGameScene(false);
	}
	
	public void GotoFacebook () {
		Application.OpenURL ("fb://profile/100000000000000");
		Application.OpenURL ("https://www.facebook.com/examplecinema");
	}

	/// <summary>
	/// Only Cinema and Hall objects are handled; for a Session this method does nothing.
	/// </summary>
	public void ReplaceItems()
	{
		switch (m_Object.GetType ().ToString ()) {
			case "Cinema":
				// The panel's name marks which content it currently holds. For a cinema named Star
				// the key is ScrollPanelHalls(Star). If the panel already has that name, its cells
				// are kept and only the slide runs.
				string k = "ScrollPanelHalls(" + (m_Object as Cinema).name + ")";
				if (m_ScrollPrefab.name == k) {
					animate(true);
					return;
				}
				UI.ShowSpinner();
				// The panel is renamed before its cells are rebuilt, so the next tap on the same
				// cinema skips the rebuild.
				m_ScrollPrefab.name = k;
				TestManager_2 m = m_ScrollPrefab.GetComponent<TestManager_2> ();
				m.m_Cinema = (m_Object as Cinema);
				m.ClearCells();
				m.CreateCells();
				UI.HideSpinner();

				animate(true);
				break;
			case "Hall":
				string l = "ScrollPanelSessions(" + (m_Object as Hall).name + ")";
				if (m_ScrollPrefab.name == l) {
					animate(true);
					return;
				}
				UI.ShowSpinner();
				m_ScrollPrefab.name = l;
				TestManager_3 n = m_ScrollPrefab.GetComponent<TestManager_3> ();
				n.m_Hall = (m_Object as Hall);
				n.ClearCells();
				n.CreateCells();
				UI.HideSpinner();

				animate(true);
				break;
		}
	}

	public void animate(bool checkContent) {
		if (!animated) {
			return;
		}
		// If the panel has no children, a popup is shown and the flag stays true, so the user can
		// tap again.
		if (checkContent && m_ScrollPrefab.transform.childCount == 0) {
			UI.ShowPopup(Localization.instance.Get("Sorry, there are no price games available now. Please try again later!"));
			return;
		}
		animated = false;

		foreach (TestManager tm in m_AnimationObjects) {
			tm.AnimateToLeft();
		}
	}

	public void Animated() {
		CellData.animated = true;
	}

	public void LoadGameScene() {
		LoadGameScene(true);
	}

	public void LoadGameScene(bool withSession = true) {
		if (withSession && m_Object != null && m_Object is Session) {
			Session s = m_Object as Session;
			TimeSpan span = s.begin.Subtract(DataManager.time);

			// Both bounds are strict. With playTime 45, a session starting in 30 minutes loads the
			// game. One starting in 60 minutes, exactly at 0, or already started gets the popup.
			if (span.TotalMinutes < DataManager.playTime && span.TotalMinutes > 0) {
				DataManager.currentSession = s;
				UI.ShowSpinner();
				Application.LoadLevelAsync("Gameplay");
			} else {
				Debug.Log("Session start: " + s.begin);
				Debug.Log("Session finish: " + s.end);
				Debug.Log("start span: " + span.TotalMinutes);
				UI.ShowPopup(Localization.instance.Get("Sorry, the game is available for ") + DataManager.playTime + Localization.instance.Get(" minutes before the session."));
			}
		}
		else if(withSession == false) {
			DataManager.currentSession = null;
			UI.ShowSpinner();
			Application.LoadLevelAsync("Gameplay");
		}
	}
}
