/*
 * A debug IMGUI panel for exercising DataManager by hand. While no player is loaded it offers only
 * Login. After that it shows Logout, Leaderboard, Submit score and Get data buttons. Each calls
 * the matching DataManager method with fixed test values and writes the outcome to the console.
 */
using UnityEngine;
using System;

public class TestDataManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	private static Action<bool> _handle;
	private static Action<Leaderboard> _handleLB;
	private static Action<bool> _player_handle;
	private static Action<bool> _update_data_handle;

	void OnGUI() {

		if (DataManager.currentPlayer == null) {

			if (GUI.Button (new Rect (10, 10, 60, 30), "Login")) {
				Debug.Log ("Trying to login");
				DataManager.Login (delegate(bool success) {
					if (success) {
						Debug.Log ("DID LOGIN.");
					}
				});
			}
		}
		else {

			bool logout = GUI.Button(new Rect(10, 10, 200, 80), "Logout");
			if (logout)
				DataManager.Logout();

			bool leaderboard = GUI.Button(new Rect(10, 100, 200, 80), "Leaderboard");
			if (leaderboard) {
				// A Session built with fixed arguments stands in for a real one, so the request
				// goes to session id 1.
				Session s = new Session(1, 1, "sess", DateTime.Today, DateTime.Today);
				Debug.Log(s);
				DataManager.RequestLeaderboard(s, delegate(Leaderboard lb) {
					foreach (Player p in lb.players) {
						Debug.Log(p);
					}
				});
			}

			bool score = GUI.Button(new Rect(10, 190, 200, 80), "Submit score");
			if (score) {
				DataManager.SubmitScore(1000, new Session(1, 1, "trololo", DateTime.Today, DateTime.Today), delegate(bool success) {
					Debug.Log("Did submit score with success: " + success);
				});
			}

			bool data = GUI.Button(new Rect(10, 280, 200, 80), "Get data");
			if (data) {
				// The cinema, hall and session tree is printed whatever res is. After a failed
				// load it may be empty or partly filled.
				DataManager.UpdateData(delegate(bool res) {
					string str = string.Empty;
					foreach (Cinema c in DataManager.cinemas) {
						str += "Cinema: " + c.name + "\n";
						foreach (Hall h in c.halls) {
							str += "\tHall: " + h.name + "\n";
							foreach (Session s in h.sessions) {
								// Halls are indented with one tab and sessions with two, which
								// mirrors the nesting.
								str += "\t\tSession: " + s.name + " : " + s.begin + "-" + s.end + "\n";
							}
						}
					}
					Debug.Log(str);
				});
			}
		}
	}
}
