/*
 * Drives the game through its scenes in this process: each test loads a scene, sends lines through
 * Program.Run as the host would, and steps frames with EngineLoop.Step or World.Until until the
 * expected objects, texts or data appear. xUnit makes a new instance for every test, so the
 * constructor leaves each test with scenes registered, the proxy on the shared server, signed out
 * with a token set, and CellData.animated true. Checks on objects use the engine's bool
 * conversion, so a missing or destroyed object counts as false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs played through the host's scenes and lines, frames stepped in the test
/// </summary>
public class GameTests
{
	/// <summary>
	/// Popup text expected both when sign-in brings back no sessions and when a hall has none.
	/// </summary>
	const string NoGames = "Sorry, there are no price games available now. Please try again later!";

	public GameTests()
	{
		Scenes.Register();
		// With no address this starts the shared server once and reuses it, so a test that pointed
		// the proxy elsewhere is set back here.
		World.UseServer();
		// Signs out first, so a login left by an earlier test does not carry over.
		World.SignIn("token-ayse");
		CellData.animated = true;
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	static string Text(string name)
	{
		// Throws if no active object has that name, which fails the test instead of comparing
		// against null.
		return Find(name).GetComponent<UILabel>().text;
	}

	static string Popup()
	{
		// Null when no active Popup object exists, so asserts can compare the message directly.
		return Find("Popup") ? Text("Message") : null;
	}

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// Two 0.1 s frames after the load let the new scene run before the caller looks for its
		// objects.
		EngineLoop.Step(0.1f);
		EngineLoop.Step(0.1f);
	}

	static void Do(string line)
	{
		// Lines are an object name, a message and an optional argument joined by " | ", as the
		// calls below show; a false result fails the test.
		Assert.True(Program.Run(line));
	}

	/// <summary>
	/// What is printed while act runs and frames are stepped until the text appears
	/// </summary>
	static string Printed(Action act, string until)
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		// Output goes to a buffer and is put back in the finally block even when Until's assertion
		// fails, so later tests print to the real console.
		Console.SetOut(output);
		try
		{
			act();
			// Steps frames until the awaited text is printed; the returned string holds everything
			// printed on the way.
			World.Until(() => output.ToString().Contains(until));
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	static void Play()
	{
		Load("MainMenu");
		Do("Play | GotoPlay");
		// Waits for both the cinema cell and CellData.animated being true before the next line is
		// sent.
		World.Until(() => Find("CellItem_Cinema: Grand") && CellData.animated);
	}

	static void OpenHall1()
	{
		Play();
		// Opens the cinema and then its first hall, waiting on CellData.animated after each, so
		// the session cells exist when this returns.
		Do("CellItem_Cinema: Grand | ReplaceItems");
		World.Until(() => CellData.animated);
		Do("CellItem_Hall: Hall 1 | ReplaceItems");
		World.Until(() => CellData.animated);
	}

	static Gameplay MarkerFound()
	{
		Load("Gameplay");
		// One 0.5 s frame after the tracked report lets the round react before the Gameplay
		// component is returned.
		Do("VerticalMarker | ReportStatus | TRACKED");
		EngineLoop.Step(0.5f);
		return Find("Gameplay").GetComponent<Gameplay>();
	}

	[Fact]
	public void StartUpReachesTheMainMenu()
	{
		Load("Init");
		World.Until(() => Find("ScrollPanelCinemas"));
	}

	[Fact]
	public void StartUpWithoutConnectionShowsThePopup()
	{
		// Points the proxy at port 1 on loopback, where nothing is started here, so every request
		// fails.
		World.UseServer("http://127.0.0.1:1");
		Load("Init");
		World.Until(() => Popup() == "Please check your internet connection");
	}

	[Fact]
	public void TextsAreTurkishUnderATurkishCulture()
	{
		// Runs the host's built assembly in a child process whose environment sets a Turkish
		// locale and an http_proxy on loopback port 1.
		var start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["LANG"] = start.Environment["LC_ALL"] = "tr_TR.UTF-8";
		start.Environment["http_proxy"] = "http://127.0.0.1:1";
		using (Process host = Process.Start(start))
		{
			string line;
			// Reads output until a line starting with "erorr is" appears; then the popup text is
			// asked for with "show" and the host is closed with "quit".
			while ((line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("erorr is"))
			{
			}
			host.StandardInput.WriteLine("show");
			host.StandardInput.WriteLine("quit");
			// ReadToEnd returns once the host exits after quit, so all remaining output is
			// searched.
			Assert.Contains("\"Lütfen internet bağlantınızı kontrol edin\"", host.StandardOutput.ReadToEnd());
		}
	}

	[Fact]
	public void PlayListsTheCinemasAndShowsThePlayersName()
	{
		Play();
		Assert.True(Find("CellItem_Cinema: Star"));
		Assert.Equal("Star", Text("LableItem_Cinema: Star"));
		Assert.Equal("Ayse Yilmaz", Text("PlayerName"));
		// The cinemas panel must sit at x 0 once the list is shown.
		Assert.Equal(0f, Find("ScrollPanelCinemas").transform.localPosition.x);
	}

	[Fact]
	public void PlayWithoutSessionsShowsThePopupAndLogsOut()
	{
		// A data file with one player, one cinema, one hall and no sessions; its server replaces
		// the shared one for this test only, as the next constructor sets the proxy back.
		string data = Path.GetTempFileName();
		File.WriteAllText(data, "{\"play_time\":45,\"players\":[{\"id\":1,\"name\":\"A\",\"link\":\"\",\"fb_token\":\"token-ayse\"}],"
			+ "\"cinemas\":[{\"id\":1,\"name\":\"Grand\"}],\"halls\":[{\"id\":1,\"cinema_id\":1,\"name\":\"Hall 1\"}],\"sessions\":[]}");
		World.UseServer(World.StartServer(data));
		Load("MainMenu");
		Do("Play | GotoPlay");
		World.Until(() => Popup() == NoGames);
		// Besides the popup, the player must be signed out.
		Assert.Null(DataManager.currentPlayer);
	}

	[Fact]
	public void PlayWhenSignInFailsShowsServerError()
	{
		// A null value removes the environment variable, so sign-in has no token to send.
		World.SignIn(null);
		Load("MainMenu");
		Do("Play | GotoPlay");
		World.Until(() => Popup() == "Server error");
	}

	[Fact]
	public void CinemaListsItsHallsAndHallItsSessionsWithTimesAndAnEmptyOneGivesThePopup()
	{
		OpenHall1();
		Assert.True(Find("CellItem_Hall: Hall 2"));
		Session matinee = DataManager.cinemas.First().halls.First().sessions.Single(s => s.name == "Matinee");
		// The label is the name, a line break and the begin and end times in the current culture's
		// short format, for example Matinee then (14:00 - 16:00) under a 24-hour culture.
		Assert.Equal("Matinee\n(" + matinee.begin.ToShortTimeString() + " - " + matinee.end.ToShortTimeString() + ")", Text("LableItem_Session: Matinee"));

		Do("CellItem_Hall: Hall 2 | ReplaceItems");
		// The popup for the empty hall is there without stepping a frame.
		Assert.Equal(NoGames, Popup());
	}

	[Fact]
	public void SessionInsidePlayTimeOpensGameplayAndOneOutsideGivesThePopup()
	{
		OpenHall1();
		// Evening falls outside the 45 minutes before a session; Matinee begins 10 to 20 minutes
		// from now, as ServerTests checks, so it opens Gameplay.
		Do("CellItem_Session: Evening | LoadGameScene");
		Assert.Equal("Sorry, the game is available for 45 minutes before the session.", Popup());

		Do("CellItem_Session: Matinee | LoadGameScene");
		World.Until(() => Find("Gameplay"));
		Assert.Equal("Matinee", DataManager.currentSession.name);
	}

	[Fact]
	public void TrainingOpensGameplayWithoutASession()
	{
		Load("MainMenu");
		// A session is set beforehand so the check below shows training clears it.
		DataManager.currentSession = new Session(2, 1, "Matinee", DateTime.Now, DateTime.Now);
		Do("Training | GotoTraining");
		World.Until(() => Find("Gameplay"));
		Assert.Null(DataManager.currentSession);
	}

	[Fact]
	public void BackSlidesThePanelsRight()
	{
		Play();
		string[] panels = { "ScrollPanelCinemas", "ScrollPanelHalls", "ScrollPanelSessions" };
		float[] before = panels.Select(p => Find(p).transform.localPosition.x).ToArray();
		foreach (string panel in panels)
			Do(panel + " | AnimateToRight");
		// Waits until every panel's TweenPosition is disabled before reading positions.
		World.Until(() => panels.All(p => !Find(p).GetComponent<TweenPosition>().enabled));
		// Each panel must end exactly Screen.width right of where it started: one at 0 ends at
		// Screen.width.
		Assert.Equal(before.Select(x => x + Screen.width), panels.Select(p => Find(p).transform.localPosition.x));
	}

	[Fact]
	public void MenuPanelSlidesLeftForPlayAndRightForTraining()
	{
		Load("MainMenu");
		Transform menu = Find("MainMenu").transform;
		Do("MainMenu | GotoPlay");
		// Exact float equality, so the slide must land precisely on -Screen.width and then on 0.
		World.Until(() => menu.localPosition.x == -Screen.width);
		Do("MainMenu | GotoTraining");
		World.Until(() => menu.localPosition.x == 0f);
	}

	[Fact]
	public void FacebookOpensItsTwoAddresses()
	{
		Load("MainMenu");
		// Output is captured until the web address is printed; the app address must have gone to
		// OpenURL within the same span.
		string printed = Printed(() => Do("Facebook | GotoFacebook"), "https://www.facebook.com/examplecinema");
		Assert.Contains("OpenURL fb://profile/100000000000000", printed);
	}

	[Fact]
	public void LogoutSignsOutAndReloadsTheMenu()
	{
		Play();
		Do("ScrollPanelCinemas | Logout");
		Assert.Null(DataManager.currentPlayer);
		// Two frames let the menu reload, after which the cinema cell and player name are no
		// longer active objects.
		EngineLoop.Step(0.1f);
		EngineLoop.Step(0.1f);
		Assert.False(Find("CellItem_Cinema: Grand"));
		Assert.False(Find("PlayerName"));
	}

	[Fact]
	public void MarkerFoundShowsTheTargetsAndLostPausesTheRound()
	{
		Gameplay g = MarkerFound();
		World.Until(() => g.pivots.Any(p => p.hasTarget));
		Assert.True(g.isRoundRunning);
		Assert.True(Find("Aim") && !Find("Hint"));

		// NOT_FOUND and one frame must pause the round, hide GameObjects, show Hint and take every
		// target down.
		Do("VerticalMarker | ReportStatus | NOT_FOUND");
		EngineLoop.Step(0.1f);
		Assert.True(g.isRoundPaused);
		Assert.False(Find("GameObjects"));
		Assert.True(Find("Hint"));
		Assert.DoesNotContain(g.pivots, p => p.hasTarget);
	}

	[Fact]
	public void HitsOnAFriendAndAnEnemyScoreNeverBelowZero()
	{
		Gameplay g = MarkerFound();
		foreach (var hit in new[] { Tuple.Create("Friend", "Score: 0"), Tuple.Create("Enemy", "Score: 10") })
		{
			// Friend comes first, so its hit at score 0 shows the score held at 0; the Enemy hit
			// after it gives 10.
			World.Until(() => g.pivots.Any(p => p.hasTarget && p.target.name.StartsWith(hit.Item1)));
			Do("Gameplay | Fire");
			// Sends OnTriggerEnter to that target with the projectile clone's name as argument, as
			// a projectile reaching it would.
			Do(g.pivots.First(p => p.hasTarget && p.target.name.StartsWith(hit.Item1)).target.name + " | OnTriggerEnter | Projectile(Clone)");
			EngineLoop.Step(0.1f);
			Assert.Equal(hit.Item2, Text("Score"));
		}
	}

	[Fact]
	public void ATargetShownOnAPivotJustHitStaysUpItsWholeTime()
	{
		Gameplay g = MarkerFound();
		TargetPivot pivot = g.pivots.First(p => !p.hasTarget);
		// The destroy callback is replaced by one that does nothing, so the hit below runs only
		// the pivot's own handling.
		pivot.onTargetDestroy = (p, points) => { };
		pivot.ShowTarget(g.enemiesPrefabs[0], 10);
		// Twenty 0.1 s frames, 2 s, pass in the first showing before it is hit.
		for (int i = 0; i < 20; i++)
			EngineLoop.Step(0.1f);
		Target hit = pivot.target.GetComponent<Target>();
		hit.onHit(hit);
		// A second target goes up at once on the same pivot; after 2.3 s more it must still be the
		// same object, so nothing left from the first showing takes it down early.
		pivot.ShowTarget(g.enemiesPrefabs[0], 10);
		Transform shown = pivot.target;
		for (int i = 0; i < 23; i++)
			EngineLoop.Step(0.1f);
		Assert.Same(shown, pivot.target);
	}

	[Fact]
	public void FireThrowsAProjectileAtMostEveryFourTenthsOfASecond()
	{
		Load("Gameplay");
		// Counts root objects by name, since Find returns only the first match.
		Func<int> projectiles = () => EngineLoop.roots.Count(go => go.name == "Projectile(Clone)");
		EngineLoop.Step(0.5f);
		Do("Gameplay | Fire");
		// Two Fire lines in the same frame give one projectile.
		Do("Gameplay | Fire");
		Assert.Equal(1, projectiles());
		// After 0.5 s, more than the 0.4 s gap, the projectile has moved to positive z and another
		// Fire is accepted.
		EngineLoop.Step(0.5f);
		Assert.True(Find("Projectile(Clone)").transform.position.z > 0f);
		Do("Gameplay | Fire");
		Assert.Equal(2, projectiles());
		World.Until(() => projectiles() == 0);
	}

	[Fact]
	public void RoundEndSubmitsTheScoreAndShowsTheResultsOrInTrainingThePauseMenu()
	{
		OpenHall1();
		Do("CellItem_Session: Matinee | LoadGameScene");
		World.Until(() => Find("Gameplay"));
		EngineLoop.Step(0.1f);
		Do("VerticalMarker | ReportStatus | TRACKED");
		// Steps of 0.5 s get through the round in fewer frames; its end brings up the pause menu
		// with results.
		World.Until(() => Find("PauseMenu"), 0.5f);
		Assert.True(Find("RoundResults") && !Find("PauseGroup"));
		Assert.Equal("0", Text("ScoreValue"));
		Assert.Equal("You are the winner!", Text("Greeting"));

		World.SignIn("token-ayse");
		// MarkerFound loads Gameplay directly, not through a session cell, and this time the round
		// end shows the pause group instead of results.
		MarkerFound();
		World.Until(() => Find("PauseMenu"), 0.5f);
		Assert.True(Find("PauseGroup") && !Find("RoundResults"));
	}

	[Fact]
	public void ResultsAskToTryAgainWhereAnotherPlayerScoredBetter()
	{
		Load("Gameplay");
		LeaderboardPanel panel = Find("Gameplay").GetComponent<Gameplay>().pauseMenu;
		// Numbers are longs, as in the other dictionary-built models; the other player's 90 beats
		// the 40 given for this player.
		var other = new System.Collections.Generic.Dictionary<string, object> { { "id", 2L }, { "name", "Mehmet" }, { "link", "" }, { "fb_token", "" }, { "score", 90L } };
		panel.ShowWithResults(new Player(1, "Ayse", "", 40, ""), new Leaderboard(new System.Collections.Generic.Dictionary<string, object> { { "players", new System.Collections.Generic.List<object> { other } } }));
		Assert.Equal("Try again!", Text("Greeting"));
		Assert.Equal("90", Text("BestScoreValue"));
	}

	[Fact]
	public void PauseResumeReplayAndBackToTheMenu()
	{
		Gameplay g = MarkerFound();
		Do("Gameplay | GotoPauseMenu");
		EngineLoop.Step(0.1f);
		Assert.True(Find("PauseGroup") && !Find("PauseButton"));
		Assert.False(g.isRoundRunning);

		Do("Gameplay | StartRound");
		// StartRound resumes play; once roundTimer reaches 3 the pause menu must be gone, and
		// RestartRound sets the timer back to 1 at once.
		World.Until(() => g.roundTimer >= 3);
		Assert.False(Find("PauseMenu"));
		Do("Gameplay | RestartRound");
		Assert.True(g.isRoundRunning);
		Assert.Equal(1, g.roundTimer);

		Do("Gameplay | GotoMainMenu");
		EngineLoop.Step(0.1f);
		Assert.True(Find("ScrollPanelCinemas"));
	}

	[Fact]
	public void FlashTurnsOnThenOff()
	{
		Load("Gameplay");
		Do("Gameplay | ToggleCameraFlash");
		Assert.True(CameraDevice.Instance.torchOn);
		Do("Gameplay | ToggleCameraFlash");
		Assert.False(CameraDevice.Instance.torchOn);
	}

	[Fact]
	public void MenuTableHoldsTenCellsOneUnderAnother()
	{
		Load("MainMenu");
		Transform table = Find("MenuTable").transform;
		// Ten children at y 0, -100 and so on down to -900 in child order; the fourth, for
		// example, is at -300.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => -100f * i), Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i).localPosition.y));
	}

	[Fact]
	public void DebugPanelButtonsSignInSubmitReadAndSignOut()
	{
		Load("MainMenu");
		// Signed out, the debug panel offers only Login; signed in, the four buttons checked
		// below.
		Assert.Equal(new[] { "Login" }, EngineLoop.buttons);
		EngineLoop.Click("Login");
		World.Until(() => DataManager.currentPlayer != null);
		EngineLoop.Step(0.1f);
		Assert.Equal(new[] { "Logout", "Leaderboard", "Submit score", "Get data" }, EngineLoop.buttons);

		// Each click is checked by a line it prints; Get data prints sessions indented by two
		// tabs.
		Printed(() => EngineLoop.Click("Submit score"), "Did submit score with success: True");
		Printed(() => EngineLoop.Click("Leaderboard"), "Player: 1 Ayse Yilmaz https://example.com/ayse 1000 ");
		Printed(() => EngineLoop.Click("Get data"), "\t\tSession: Matinee");
		EngineLoop.Click("Logout");
		EngineLoop.Step(0.1f);
		Assert.Null(DataManager.currentPlayer);
	}
}
