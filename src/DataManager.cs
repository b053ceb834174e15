/*
 * A static client for the game server and for Facebook login. The static constructor registers the
 * English and Turkish UI strings and picks one from the device language. The calls are meant to
 * run in order: Init checks connectivity and starts the Facebook SDK, and Login signs in and then
 * calls UpdateData. UpdateData chains a player request and a data request, then rebuilds the
 * cinema, hall and session tree kept in m_Cinemas. SubmitScore and RequestLeaderboard need an
 * access token. Every request runs through the _DoWebRequest coroutine, hosted on a temporary
 * GameObject that is destroyed in the callback.
 */
using Facebook;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DataManager {

	private static string HOST = "http://cinema-game.example";
	/// <summary>
	/// The hour offset used by FromUnixTime. It is replaced by the server's gmt value on each
	/// successful data load.
	/// </summary>
	private static int SERVER_GMT = 2;

	private enum Endpoint {
		player,
		score,
		leaderboard,
		data
	}

	/* Data */
	private static Dictionary<int, Cinema> m_Cinemas = new Dictionary<int, Cinema>();

	static DataManager() {
		Debug.Log ("Construct DataManager");
		// The keys are the English source strings; this table maps them to Turkish.
		Dictionary<string, string> turkish = new Dictionary<string, string> {
			{ "Menu", "Menü" },
			{ "Replay", "Tekrar" },
			{ "PAUSE", "DURDUR" },
			{ "Pause", "Durdur" },
			{ "Logout", "Oturumu\nKapat" },
			{ "Score", "Skor" },
			{ "TRAINING", "Hazırlık" },
			{ "PLAY", "OYNA" },
			{ "Back", "Geri" },
			{ "Your score", "Puanınız" },
			{ "Best score", "En iyi puan" },
			{ "You are the winner!", "Eğer kazanan!!!" },
			{ "Try again!", "Tekrar deneyin!" },
			{ "Please check your internet connection", "Lütfen internet bağlantınızı kontrol edin" },
			{ "Point your device to TaldaVia Kart or sticker on the backseat", "Cihazınızı TaldaVia Karta veya koltuk arkası stickera doğrultun" },
			{ "Sorry, the game is available for ", "Üzgünüz oyun sadece oturumdan " },
			{ " minutes before the session.", " dakika önce hizmetinizdedir." },
			{ "Sorry, there are no price games available now. Please try again later!", "Şimdi oyunumuzu oynayın, filmi beklerken TaldaVia Sinema Kart oyunumuzla keyifli vakit geçirin." },
			{ "Hello\nThe aim is shooting bad characters to save Panda, Child and Granny\nHave fun", "Merhaba\nOyunda amacımız kötü karakterleri vurarak Panda, Çocuk ve Yaşlı teyzeyi kurtarmak. İyi eğlenceler" }
		};
		Localization.instance.Set("english", null);
		Localization.instance.Set("turkish", turkish);
		Debug.Log ("Device language is " + Application.systemLanguage);
		if (Application.systemLanguage == SystemLanguage.Turkish) {
			Debug.Log ("==>turkish");
			Localization.instance.currentLanguage = "turkish";
		}
		else {
			Debug.Log ("==>english");
			Localization.instance.currentLanguage = "english";
		}
	}
	
	public static IEnumerable<Cinema> cinemas {
		get {
			return m_Cinemas.Values;
		}
	}
	public static Session currentSession { get; set; }
	public static Player currentPlayer { get; private set; }
	/// <summary>
	/// Session checks compare against the device's local clock.
	/// </summary>
	public static DateTime time {
		get {
			return DateTime.Now;
		}
	}
	public static string deviceID { get; private set; }
	public static int playTime { get; private set; }

	/// <summary>
	/// The epoch is built at SERVER_GMT o'clock and tagged Local. With SERVER_GMT 2 and unixTime
	/// 3600, the result is 03:00 on the epoch day, so server-zone times are shown unchanged
	/// whatever the device's zone.
	/// </summary>
	public static DateTime FromUnixTime(long unixTime) {
		return new DateTime(1970, 1, 1, SERVER_GMT, 0, 0, DateTimeKind.Local).AddSeconds(unixTime);
	}
	
	public static void Init(string device_token, Action<bool> handle) {
		deviceID = device_token;

		ConnectionTester tester = ConnectionTester.Create();
		// If the connectivity test fails, handle gets false and the Facebook SDK is never started.
		tester.TestInternetConnection("http://google.com", delegate(bool connection_ok) {
			if (connection_ok) {
				Debug.Log("Insternet connection is OK, trying to init Facebook");
				FB.Init(delegate() {
					Debug.Log("Did init Facebook");
					handle(true);
				});
			}
			else {
				Debug.LogWarning("Unable to init DataManager: no internet connection");
				handle(false);
			}
		});
	}

	public static void Login(Action<bool> handle) {
		Debug.Log ("Device build");
		FB.Login ("email,publish_actions", delegate(FBResult result) {
			if (result.Error == null) {
				Debug.Log ("Logged in");
				DataManager.UpdateData (delegate(bool res) {
					Debug.Log("No errors: " + res);
					handle(res);
				});
			}
			else {

				Debug.Log ("Error occurred: " + result.Error);
				handle(false);
			}
		});
	}

	/// <summary>
	/// Clearing the cached cinemas means the next Login rebuilds them from the server.
	/// </summary>
	public static void Logout() {
		Debug.Log ("Logout");
		currentPlayer = null;
		currentSession = null;
		m_Cinemas.Clear ();
		if (FB.IsLoggedIn)
			FB.Logout ();
	}

	public static void SubmitScore(int score, Session sess, Action<bool> handler) {
		if (_LoggedIn()) {

			var parameters = new Dictionary<string, string> {
				{ "session_id", sess.id.ToString() },
				{ "score", score.ToString() },
				{ "fb_token", currentPlayer.fb_token }
			};
			// A static class cannot run coroutines, so a throwaway GameObject hosts one. It is
			// destroyed when the response arrives.
			GameObject go = new GameObject();
			MonoBehaviour behav = go.AddComponent<ConnectionTester>();
			behav.StartCoroutine(_DoWebRequest(Endpoint.score, parameters, delegate(Dictionary<string, object> res) {
				GameObject.Destroy(go);
				handler(res != null);
			}));
		}
		else {
			handler(false);
		}
	}

	public static void UpdateData(Action<bool> handler) {
		if (FB.AccessToken == null) {
			Debug.LogError("Can't update data, access token is null.");
			handler(false);
			return;
		}

		GameObject go = new GameObject();
		MonoBehaviour behav = go.AddComponent<ConnectionTester>();

		// The check above has already ensured a token, so fb_token carries it.
		Dictionary<string, string> parameters = new Dictionary<string, string> {
			{ "device_id", deviceID },
			{ "fb_token", ( _LoggedIn() ? FB.AccessToken : null ) },
			{ "os", "android" }
		};

		Debug.Log ("Getting player info.");
		behav.StartCoroutine (_DoWebRequest (Endpoint.player, parameters, delegate(Dictionary<string, object> player_dict) {
			if (player_dict != null) {

				Debug.Log ("Creating local player.");
				currentPlayer = Player.Create(player_dict["player"] as Dictionary<string, object>);

				if (player_dict.ContainsKey("play_time")) {
					// If the server omits play_time, 45 minutes is used.
					playTime = Convert.ToInt32(player_dict["play_time"]);
					Debug.Log("playTime:" + playTime);
				} else {
					Debug.LogError("Can't find play_time parameter.");
					playTime = 45;
				}

				Dictionary<string, string> sessions_parameters = new Dictionary<string, string> {
					{"time_range", "24"}
				};

				behav.StartCoroutine (_DoWebRequest (Endpoint.data, sessions_parameters, delegate(Dictionary<string, object> res) {

					GameObject.Destroy (go);
					bool cinemas_ok = false;
					bool halls_ok = false;
					bool sessions_ok = false;

					Debug.Log("response: " + res + " is null: " + (res == null));


					try {
						if (res != null) {
							// The old data is cleared before parsing, so an exception part way
							// through leaves a partial tree.
							m_Cinemas.Clear();
							SERVER_GMT = Convert.ToInt32(res["gmt"].ToString());
							Debug.Log("Server GMT " + SERVER_GMT);

							List<object> cinemas = (List<object>)res["cinemas"];
							List<object> halls = (List<object>)res["halls"];
							List<object> sessions = (List<object>)res["sessions"];

							Debug.Log("Data: " + cinemas.Count);
							// Cinema.Create returning null skips that entry. A duplicate cinema id
							// makes Add throw, which the catch below turns into a false result.
							foreach (Dictionary<string, object> dict in cinemas) {
								Cinema c = Cinema.Create(dict);
								if (c != null) {
									m_Cinemas.Add(c.id, c);
									cinemas_ok = true;
								}
								else {
									Debug.LogError("Can't create cinema object");
								}
							}

							Dictionary<int, Hall> all_halls = new Dictionary<int, Hall>();

							// Halls are only linked when at least one cinema was created. A hall
							// whose cinema_id matches no cinema is logged and dropped.
							if (cinemas_ok) {
								foreach (Dictionary<string, object> dict in halls) {
									Hall h = Hall.Create(dict);
									if (h != null) {
										Cinema cc;
										if (m_Cinemas.TryGetValue(h.cinema_id, out cc)) {
											all_halls.Add(h.id, h);
											// halls_ok takes the AddHall result of the last hall
											// attached, not an aggregate of all of them.
											halls_ok = cc.AddHall(h);
										}
										else {
											Debug.LogError("There is no cinema with id: " + h.cinema_id);
										}
									}
									else {
										Debug.LogError("Can't create the hall object");
									}
								}
							}

							if (halls_ok) {
								// An empty session list counts as success. Otherwise sessions_ok
								// holds the AddSession result of the last session attached.
								sessions_ok = sessions.Count == 0;
								foreach (Dictionary<string, object> dict in sessions) {
									Session s = Session.Create(dict);
									if (s != null) {
										Hall hh;
										if (all_halls.TryGetValue(s.hall_id, out hh)) {
											sessions_ok = hh.AddSession(s);
										}
										else {
											Debug.LogError("There is no hall with id: " + s.hall_id);
										}
									}
									else {
										Debug.LogError("Can't create the session object");
									}
								}
							}
						}

					}
					catch (Exception e) {
						Debug.LogWarning("Exception while processing data: " + e);
						// Any exception, such as a missing key or an unexpected JSON type, makes
						// the overall result false.
						cinemas_ok = false;
					}

					Debug.Log ("cinemas_ok: " + cinemas_ok);
					Debug.Log ("halls_ok: " + halls_ok);
					Debug.Log ("session_ok: " + sessions_ok);

					// The handler gets true only when cinemas, halls and sessions all succeeded.
					handler (cinemas_ok && halls_ok && sessions_ok);
				}));
			} else {
				Debug.LogError("Player dict is null");
				GameObject.Destroy(go);
				handler(false);
			}
		}));
	}

	public static void RequestLeaderboard(Session sess, Action<Leaderboard> handler) {
		if (_LoggedIn()) {
			var parameters = new Dictionary<string, string> {
				{ "session_id", sess.id.ToString() }
			};

			GameObject go = new GameObject();
			MonoBehaviour behav = go.AddComponent<ConnectionTester>();
			behav.StartCoroutine(_DoWebRequest(Endpoint.leaderboard, parameters, delegate(Dictionary<string, object> res) {
				GameObject.Destroy(go);
				if (res != null) {
					handler(new Leaderboard(res));
				}
				else {
					handler(null);
				}

			}));
		}
		else {
			handler(null);
		}
	}

	//Utility
	private static bool _LoggedIn() {
		if (FB.AccessToken == null) {
			Debug.LogError("Can't submit score: not logged in");
			return false;
		}
		return true;
	}

	//Web Request Handling
	private static IEnumerator _DoWebRequest(Endpoint endp, Dictionary<string, string> param, Action<Dictionary<string, object>> handler) {
		// The enum name becomes the path, and each pair is appended after the question mark. For
		// example, score with session_id 7 and score 1000 gives
		// HOST/api/score?&session_id=7&score=1000&fb_token=... Values are escaped, keys are not.
		string url = HOST + "/api/" + endp + "?";
		if (param != null) {
			foreach (var kv in param) {
				url += "&" + kv.Key + "=" + WWW.EscapeURL(kv.Value);
			}
		}

		Debug.Log (HOST + "/api/" + endp);

		WWW www = new WWW(url);
		yield return www;

		Dictionary<string, object> result = null;
		Debug.Log ("Responce: " + www.text);
		if (string.IsNullOrEmpty (www.error)) {
			Debug.Log (www.text);
			Dictionary<string, object> parsed_json = Facebook.MiniJSON.Json.Deserialize (www.text) as Dictionary<string, object>;
			object status;
			// The handler is called once in every case. It gets the parsed object only when the
			// JSON is an object whose status is ok, and null for any transport, parse or status
			// failure.
			if (parsed_json != null && parsed_json.TryGetValue("status", out status)) {
				if ((string)status == "ok") {
					result = parsed_json;
				}
				else {
					Debug.LogError("Request to " + endp + " failed with error: " + parsed_json["message"]);
				}
			}
			else {
				Debug.LogError("Server response must have the status message.");
			}
		}
		else {
			Debug.LogError("Got error while doing web request: " + www.error);
		}

		handler(result);
	}
}
