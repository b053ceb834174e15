// The game's three scenes, built in code as the Unity scene files would hold them, for Application.LoadLevel.
// Prefabs are active objects under an inactive holder; art and sounds are blank placeholders.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Must run before the first Application.LoadLevel takes effect: LoadLevel only stores the
	/// name, and EngineLoop.Step looks it up in this dictionary at the end of the frame, where an
	/// unregistered name throws KeyNotFoundException.
	/// </summary>
	public static void Register()
	{
		EngineLoop.scenes["Init"] = BuildInit;
		EngineLoop.scenes["MainMenu"] = BuildMainMenu;
		EngineLoop.scenes["Gameplay"] = BuildGameplay;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// Activation is set after parenting. An object made inactive, like the Prefabs, Popup and
		// SpinnerPanel holders, keeps itself and its children out of the Start, Update and OnGUI
		// calls of EngineLoop.Step, which reaches only objects active in the hierarchy.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns the added component, so callers reach the object through its gameObject or
	/// transform.
	/// </summary>
	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Every scene builds its own UI root, since a scene load first destroys every object; the
	/// popup, with its message label, and the spinner panel start hidden.
	/// </summary>
	static GameObject BuildUIRoot()
	{
		GameObject root = Make("UI Root");
		Popup popup = Make<Popup>("Popup", root, false);
		popup.messageLabel = Make<UILabel>("Message", popup.gameObject);
		Make("SpinnerPanel", root, false);
		return root;
	}

	static void BuildInit()
	{
		BuildUIRoot();
		GameObject go = Make("InitGame");
		// InitGame's ecpnManager field is set to the ECPNManager on the same object.
		go.AddComponent<InitGame>().ecpnManager = go.AddComponent<ECPNManager>();
	}

	static void BuildMainMenu()
	{
		GameObject root = BuildUIRoot();
		GameObject prefabs = Make("Prefabs", null, false);
		// One player-name label, starting hidden, shared by all three panels.
		UILabel playerLabel = Make<UILabel>("PlayerName", root, false);
		// The order cinemas, halls, sessions is relied on below, both by the casts of elements 1
		// and 2 and by linking each cell to the next panel; the array holds TestManager_2 and
		// TestManager_3 only because they derive from TestManager.
		TestManager[] panels = { Make<TestManager>("ScrollPanelCinemas", root), Make<TestManager_2>("ScrollPanelHalls", root), Make<TestManager_3>("ScrollPanelSessions", root) };
		string[] kinds = { "Cinema", "Hall", "Session" };
		for (int i = 0; i < 3; i++)
		{
			TestManager panel = panels[i];
			panel.gameObject.AddComponent<UIPanel>();
			panel.gameObject.AddComponent<UIScrollView>();
			panel.playerLabel = playerLabel;
			// Every panel holds references to all three panels, its own included.
			panel.cinemasGroup = panels[0];
			panel.hallsGroup = (TestManager_2)panels[1];
			panel.sessionsGroup = (TestManager_3)panels[2];
			CellData cell = Make<CellData>(kinds[i] + "Cell", prefabs);
			// Each kind's cell gets the next panel as its scroll prefab: for i = 0 the cinema cell
			// gets the halls panel, for i = 1 the hall cell gets the sessions panel, and for i = 2
			// the session cell gets null.
			cell.m_ScrollPrefab = i < 2 ? panels[i + 1].gameObject : null;
			cell.m_AnimationObjects = panels;
			panel.m_CellPrefab = cell.gameObject;
			panel.m_LabelPrefab = Make(kinds[i] + "Label", prefabs);
			panel.m_LabelPrefab.AddComponent<UILabel>();
			// Only the session label prefab gets a UIStretch.
			if (i == 2)
				panel.m_LabelPrefab.AddComponent<UIStretch>();
			TweenPosition tween = panel.gameObject.AddComponent<TweenPosition>();
			tween.duration = 0.3f;
			// Left disabled so the tween does nothing until PlayForward enables it. At 0.3 seconds
			// and about 33 ms a frame it finishes in some ten frames and then calls Animated on
			// this kind's cell prefab.
			tween.enabled = false;
			tween.onFinished = cell.Animated;
		}
		GameObject menu = Make("MainMenu", root);
		MainMenu mainMenu = menu.AddComponent<MainMenu>();
		mainMenu.uiRoot = root;
		mainMenu.testAnimator = menu.AddComponent<PanelAnimator>();
		foreach (string button in new[] { "Play", "Training", "Facebook" })
			Make<CellData>(button, menu).m_AnimationObjects = panels;
		MenuTableCell menuCell = Make<MenuTableCell>("MenuCell", prefabs);
		menuCell.titleLabel = Make<UILabel>("Title", menuCell.gameObject);
		// MenuTable's testCell is the inactive menu-cell prefab together with its Title label.
		Make<MenuTable>("MenuTable", root).testCell = menuCell.transform;
		Make<TestDataManager>("TestDataManager");
	}

	static void BuildGameplay()
	{
		GameObject root = BuildUIRoot();
		Gameplay g = Make<Gameplay>("Gameplay");
		g.scoreLabel = Make<UILabel>("Score", root);
		g.timerLabel = Make<UILabel>("Timer", root);
		g.countdownLabel = Make<UILabel>("Countdown", root);
		g.aim = Make<UISprite>("Aim", root);
		g.hint = Make<UISprite>("Hint", root);
		g.firePad = Make<UISprite>("FirePad", root);
		g.pauseButton = Make("PauseButton", root);
		// The pause menu starts hidden and holds the round-results and pause groups, with the
		// three result labels under round results.
		LeaderboardPanel menu = g.pauseMenu = Make<LeaderboardPanel>("PauseMenu", root, false);
		menu.roundResultsGroup = Make("RoundResults", menu.gameObject);
		menu.pauseGroup = Make("PauseGroup", menu.gameObject);
		menu.scoreValueLabel = Make<UILabel>("ScoreValue", menu.roundResultsGroup);
		menu.bestScoreValueLabel = Make<UILabel>("BestScoreValue", menu.roundResultsGroup);
		menu.greatingLabel = Make<UILabel>("Greeting", menu.roundResultsGroup);
		// The camera is an object carrying an AudioSource; Gameplay keeps only its transform.
		g.cameraTransform = Make<AudioSource>("Camera").transform;

		g.markerHandlers = new[] { Make<TrackableEventHandler>("VerticalMarker"), Make<TrackableEventHandler>("HorizontalMarker") };
		// Only the second marker is set to Horizontal; the first keeps the field's default.
		g.markerHandlers[1].orientation = TrackableEventHandler.Orientation.Horizontal;
		g.gameObjects = Make("GameObjects");
		g.verticalMarkerPivot = Make("VerticalMarkerPivot", g.gameObjects).transform;
		g.pivots = new TargetPivot[3];
		for (int i = 0; i < 3; i++)
		{
			TargetPivot pivot = g.pivots[i] = Make<TargetPivot>("TargetPivot" + (i + 1), g.gameObjects);
			// The pivots stand side by side two units ahead: i = 0, 1 and 2 give x = -1, 0 and 1.
			pivot.transform.localPosition = new Vector3(i - 1, 0, 2);
			pivot.start = Make("Start", pivot.gameObject).transform;
			pivot.finish = Make("Finish", pivot.gameObject).transform;
			// Each finish point sits 0.3 above its start within the pivot.
			pivot.finish.localPosition = new Vector3(0, 0.3f, 0);
		}
		// The catcher's box collider is a trigger.
		Make<ProjectileCatch>("ProjectileCatch", g.gameObjects).gameObject.AddComponent<BoxCollider>().isTrigger = true;

		// Prefabs sit under an inactive holder so they take no part in frames.
		GameObject prefabs = Make("Prefabs", null, false);
		g.woodSplashPrefab = Make("WoodSplash", prefabs);
		g.projectilePrefab = Make<Rigidbody>("Projectile", prefabs);
		g.projectilePrefab.gameObject.AddComponent<BoxCollider>();
		g.plusPointsSignPrefab = Make("PlusSign", prefabs).transform;
		g.minusPointsSignPrefab = Make("MinusSign", prefabs).transform;
		g.enemiesPrefabs = new[] { Make("Enemy1", prefabs).transform, Make("Enemy2", prefabs).transform };
		g.friendsPrefabs = new[] { Make("Friend1", prefabs).transform, Make("Friend2", prefabs).transform };
		// Both sound clips are blank objects that carry only a name.
		g.badDeath = new AudioClip { name = "BadDeath" };
		g.goodDeath = new AudioClip { name = "GoodDeath" };
	}
}
