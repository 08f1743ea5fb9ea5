using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the game's levels in code, as the scenes would: "loader" (GameCoreLogic with autoload) and
/// "mainscene" (camera, world, course, rider, HUD, menu, panels, store, audio). The objects each script's
/// inspector fields name are made and wired; fields no level sets get a plain object of their type. "vr1" and
/// "vr2" are VR challenges (TutorialLogic).
/// </summary>
public static class Levels
{
	public static readonly List<string> Names = new List<string> { "loader", "mainscene", "friendsboard", "questharness", "vr1", "vr2" };

	/// <summary>Where the friends boards send their scores: FRIENDSBOARD_URL, else FriendsBoard's own default.</summary>
	public static string FriendsBoardURL = Environment.GetEnvironmentVariable("FRIENDSBOARD_URL") ?? "localhost:3000/friendsboard";


	static Dictionary<Type, Component> made;
	/// <summary>Whether a field of a game script's type the level does not hold gets a stand-in object (the main level) or stays empty.</summary>
	static bool stand;
	static List<GameObject> roots;

	/// <summary>Hands the level list and the builder to the engine.</summary>
	public static void Install()
	{
		Engine.Levels = new List<string>(Names);
		Engine.LevelBuilder = Build;
	}

	public static void Build(string name)
	{
		made = new Dictionary<Type, Component>();
		roots = new List<GameObject>();
		stand = name == "mainscene";
		if (name == "loader") Loader();
		else if (name.StartsWith("vr")) VrLevel(name);
		else if (name == "friendsboard") Add<Test_FriendsBoard>(Root("FriendsBoardTest")).FriendsBoardServiceURL = FriendsBoardURL;
		else if (name == "questharness") Add<TestStatistics_DistanceDrivenGenerator>(Root("QuestHarness"));
		else MainLevel();
		Wire();
		if (name == "mainscene") Settle();
		foreach (GameObject root in roots) root.SetActive(true);
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	static GameObject Child(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		if (!made.ContainsKey(typeof(T))) made[typeof(T)] = c;
		return c;
	}

	static T Box<T>(GameObject go, Vector3 size, Vector3 center, bool trigger = false) where T : Collider
	{
		T box = go.AddComponent<T>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}

	static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		UIButton button = Child(name, parent).AddComponent<UIButton>();
		button.gameObject.AddComponent<Collider>();
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static void Loader()
	{
		GameObject core = Root("GameCore");
		GameCoreLogic logic = Add<GameCoreLogic>(core);
		logic.autoload = true;
		logic.levelToLoad = 1;
		logic.loaderText = Label("LoaderText", core);
		logic.loaderBar = Add<UISprite>(Child("LoaderBar", core));
	}

	static void MainLevel()
	{
		SmoothCameraAdvanced follow = Stage();

		// The moving world with the course and the start set
		GameObject world = Root("World");
		WorldMovement worldMove = Add<WorldMovement>(world);
		worldMove.enabled = false;
		GameObject course = Child("Course", world);
		BlocksSpawner spawner = Add<BlocksSpawner>(course);
		spawner.blockNames = Enumerable.Range(1, 8).Select(i => "block" + i).ToArray();
		GameObject startSet = Child("DesertStartSet", world);
		startRepool startRepool = Add<startRepool>(startSet);
		startRepool.spawnmanager = spawner;
		startRepool.startSetLength = 40;
		spawner.startSets = new[] { startRepool };
		GameObject movingObjects = Child("MovingObjects", world);

		// The pool: blocks of the course and what they hold
		GameObject poolObject = Root("PoolManager");
		PoolManager pool = Add<PoolManager>(poolObject);
		pool.prefabs = spawner.blockNames.Select(block => Block(block, spawner)).Concat(Pieces()).ToArray();

		HUDControl hud = Hud();
		GameObject hudObject = hud.gameObject;
		hud.Elements = Enumerable.Range(0, 4).Select(i => Child("Element" + i, hudObject)).ToArray();
		hud.startPos = new Vector3[4];
		HUDText text = Add<HUDText>(Child("HUDText", hudObject));
		hud.hdtext = text;
		hud.GhostHUDPop = text;
		foreach (string panel in new[] { "Panel_Stats", "Panel_Continue", "Panel_Pause", "Panel_Options", "Panel_Credits", "Panel_InfoPop", "Panel_OrientationPop", "Panel_InfoOffersPopup", "Panel_HQ", "Panel_Friends", "Panel_NoConnection", "Panel_VRChallenges" })
			typeof(HUDControl).GetField(panel).SetValue(hud, Child(panel, hudObject, false));
		hud.Panel_Menu = Child("Panel_Menu", hudObject);
		hud.Panel_Menu.AddComponent<UIPanel>();
		hud.Tween_Menu = hud.Panel_Menu.AddComponent<TweenAlpha>();
		hud.Tween_Menu.from = 0;
		hud.Tween_Menu.duration = 0.5f;
		hud.Panel_GameHUD = Child("Panel_GameHUD", hudObject, false);
		foreach (string label in new[] { "GUI_Score", "GUI_Coins", "GUI_UserLevel" })
			typeof(HUDControl).GetField(label).SetValue(hud, Label(label, hud.Panel_GameHUD));

		ghostControler rider = Rider();
		GameObject ghost = rider.gameObject;
		GameObject riderHolder = rider.transform.parent.gameObject;
		worldMove.Character = ghost.transform;
		follow.target = ghost.transform;
		// The cameras of the ghost's look and of the raised view follow the rider too
		GameObject ghostCamera = Child("GhostCamera", follow.transform.parent.gameObject);
		ghostCamera.transform.position = new Vector3(0, 3, -3);
		Add<GhostMainCamera>(ghostCamera).Target = ghost.transform;
		GameObject raisingCamera = Child("RaisingCamera", follow.transform.parent.gameObject);
		raisingCamera.transform.position = new Vector3(0, 3, -4.5f);
		Add<mainCameraScript>(raisingCamera).target = ghost.transform;

		// The scripts that run the game, and the menu's buttons
		GameObject logic = Root("GameLogic");
		logic.transform.position = new Vector3(0, 2000, 0);
		startGameScript starter = Add<startGameScript>(logic);
		starter.worldMove = worldMove;
		starter.blockSpawner = spawner;
		starter.actor = riderHolder;
		starter.MovingObjects = movingObjects.transform;
		starter.movingWorld = world.transform;
		starter.desertStartSet = startSet;
		starter.wingsLeft = Meshes(8);
		starter.wingsRight = Meshes(8);
		starter.rockets = Meshes(8);
		foreach (string holder in new[] { "wingHolderLeft", "wingHolderRight", "rocketHolder" })
		{
			GameObject go = Child(holder, logic);
			go.AddComponent<MeshFilter>();
			typeof(startGameScript).GetField(holder).SetValue(starter, go);
		}
		GameObject smoke = Child("startSmoke", logic);
		smoke.AddComponent<ParticleSystem>();
		starter.startSmoke = smoke;
		characterSelection selection;
		ClickableCollectiblesLogic collectibles = Ghosting(logic, hud.Panel_GameHUD, ghost, out selection);
		collectibles.Spawner = course.transform;
		ArmorScript armor = Add<ArmorScript>(logic);
		armor.armorTimer = collectibles.ArmorTimer;
		armor.Armor = Child("Armor", ghost);
		armor.Armor.AddComponent<Animation>();
		armor.Armor.AddComponent<armorSound>();
		foreach (string piece in new[] { "Armor1", "Armor2", "ArmorL", "ArmorR" })
			Child(piece, armor.Armor, false);
		rider.GameLogic = logic;
		Add<MarkersSystem>(logic);
		Add<CurvedControls>(logic);
		Messages(logic);
		GameObject dialogPanel = Child("Dialog", logic, false);
		DialogSystem dialog = Add<DialogSystem>(logic);
		dialog.panel = dialogPanel;
		dialog.label = Label("DialogText", dialogPanel);
		dialog.button1 = Label("DialogButton1", dialogPanel);
		dialog.button2 = Label("DialogButton2", dialogPanel);
		Button("Select1", dialogPanel, dialog, "Select1");
		Button("Select2", dialogPanel, dialog, "Select2");
		Add<AdsSystem>(logic);

		GameObject menu = hud.Panel_Menu;
		Button("Play", menu, starter, "startGame");
		Button("FastPlay", menu, starter, "startFastGame");
		HQSystem store = Add<HQSystem>(hud.Panel_HQ);
		Button("HQ", menu, hud, "openHeadQuarters").onClick.Add(new EventDelegate(store, "checkButtonStates"));
		Button("CloseHQ", hud.Panel_HQ, hud, "closeHeadQuarters");
		Button("Pause", hud.Panel_GameHUD, hud, "openPausePopup");
		Button("Resume", hud.Panel_Pause, hud, "closePausePopup");
		Button("Continue", hud.Panel_Continue, rider, "Continue");
		starter.HSButton = Button("HSButton", hud.Panel_GameHUD, rider, "startHeafStart").gameObject;
		starter.HSButton.SetActive(false);
		starter.endPanelHome = Button("Home", hud.Panel_Stats, starter, "resetGame");
		starter.endPanelHome.onClick.Add(new EventDelegate(hud, "hidePanel_Stats"));
		starter.endPanelHome.onClick.Add(new EventDelegate(hud, "OpenMenu_GUI"));
		hud.watchAdBtn = Button("WatchAd", hud.Panel_Continue, rider, "ContinueFromAd");
		QuestScreens(hud);
		StoreScreens(hud, store, selection);
		MenuScreens(hud);
	}

	/// <summary>A button for each handler of the target, named after it.</summary>
	static void Buttons(GameObject parent, MonoBehaviour target, params string[] handlers)
	{
		foreach (string handler in handlers) Button(handler, parent, target, handler);
	}

	/// <summary>
	/// The store: its buying and upgrade buttons, the egg surprise, and the characters and bikes whose
	/// items centre when clicked.
	/// </summary>
	static void StoreScreens(HUDControl hud, HQSystem store, characterSelection selection)
	{
		store.storeMainBtns = Child("StoreMain", hud.Panel_HQ);
		Buttons(store.storeMainBtns, store, "buy_ghosting", "buy_rockets", "buy_canister", "buy_Egg", "buy_headstart", "buy_5hearts", "buy_luckywheel", "openEgg",
			"purchaseCoinsTier1", "purchaseCoinsTier2", "purchaseCoinsTier3", "purchaseCoinsTier4", "purchaseCoinsTier5", "RestoreTransactions", "openUpgrades", "openBedbug");
		store.DoubleCoins = Button("DoubleCoins", store.storeMainBtns, store, "doubleCoins");
		store.NoGas = Button("NoGas", store.storeMainBtns, store, "noGas");
		store.VideoAdButton = Button("VideoAdButton", store.storeMainBtns, store, "playVideoAd");
		foreach (UIButton locked in new[] { store.DoubleCoins, store.NoGas })
			Add<UILocalize>(Child("Label", locked.gameObject));
		store.storeUpgradeBtns = Child("StoreUpgrades", hud.Panel_HQ, false);
		Buttons(store.storeUpgradeBtns, store, "upgrade_glide", "upgrade_reflexes", "upgrade_rockets", "upgrade_ghosting", "upgrade_armor", "upgrade_x2",
			"upgrade_nitro", "upgrade_magnet", "upgrade_plane", "upgrade_headstart", "goBack");

		// The egg surprise: its prizes are named as its prize switch reads them
		store.eggSurprise = Child("EggSurprise", hud.Panel_HQ, false);
		eggSurpriseLogic eggs = store.eggSurpScript = Add<eggSurpriseLogic>(store.eggSurprise);
		eggs.figures = Enumerable.Range(1, 18).Select(i => GameObject.Prefab("c" + i)).ToArray();
		eggs.chances = new[] { 5, 5, 5, 5, 5, 5, 5, 5, 5, 15, 5, 5, 10, 5, 5, 3, 5, 2 };
		eggs.figureHolder = Child("FigureHolder", store.eggSurprise);
		Button("TapEgg", store.eggSurprise, eggs, "clickOpenEgg");

		// The characters and bikes
		GameObject characters = Child("Characters", hud.Panel_HQ);
		selection.CharactersList = Add<UICenterOnChild>(Child("CharactersList", characters));
		selection.BikesList = Add<UICenterOnChild>(Child("BikesList", characters));
		foreach (string item in Enumerable.Range(1, 10).Select(i => "c" + i))
			Item(item, selection.CharactersList);
		foreach (string item in "b1 b11 b12 b13 b2 b21 b22 b3 b31 b32 b33 b4 b41 b42 b5 b51 b52 b53 b6 b61 b62 b63 b7 b71 b72 b73 b74 b75 b8".Split(' '))
			Item(item, selection.BikesList);
		foreach (string label in new[] { "Char_Title", "Char_Info", "Char_Price", "Char_Condition", "Char_Condition2", "Bike_Title", "Bike_Info", "Bike_Price", "Bike_Condition", "Bike_Condition2" })
			typeof(characterSelection).GetField(label).SetValue(selection, Label(label, characters));
		Buttons(characters, selection, "clickCenteredCharacter", "clickCenteredBike");
		UIButton open = Button("Characters", hud.Panel_Menu, hud, "openHeadQuarters");
		open.onClick.Add(new EventDelegate(hud, "openStore"));
		open.onClick.Add(new EventDelegate(store, "checkButtonStates"));
	}

	/// <summary>An item of a list: clicking it centres it.</summary>
	static void Item(string name, UICenterOnChild list)
	{
		GameObject item = Child(name, list.gameObject);
		item.AddComponent<Collider>();
		item.AddComponent<UICenterOnClick>();
	}

	/// <summary>The menu's other panels and popups, the stats list in the options, the debug overlay, the in-play ad.</summary>
	static void MenuScreens(HUDControl hud)
	{
		Buttons(hud.Panel_Menu, hud, "openPanelOptions", "showPanel_Credits", "openFriendsPanel", "openVRChallenges", "openLeaderboardUI", "openAchievementsUI");
		Buttons(hud.Panel_Options, hud, "closePanelOptions");
		Buttons(hud.Panel_Friends, hud, "closeFriendsPanel");
		Button("CloseNoConnection", hud.Panel_NoConnection, hud, "closeFriendsPanel");
		Buttons(hud.Panel_VRChallenges, hud, "closeVRChallenges", "loadVR1");
		Buttons(hud.Panel_OrientationPop, hud, "closeTheOrientationPopup");
		Buttons(hud.Panel_InfoPop, hud, "closeTheInfoPopup");
		Buttons(hud.Panel_InfoOffersPopup, hud, "CloseOfferPopup");
		Buttons(hud.Panel_GameHUD, hud, "addGhostings", "openCloseCounters", "openGhostBonuses", "closeGhostBonuses");
		closeThis credits = Add<closeThis>(hud.Panel_Credits);
		credits.toClose = hud.Panel_Credits;
		Button("CloseCredits", hud.Panel_Credits, credits, "GO");

		// The options: the sound switch, the reset of progress, and the stats list
		Buttons(hud.Panel_Options, Add<OptionsSystem>(hud.Panel_Options), "toggleSound", "resetProgress");
		GameObject list = Child("StatsList", hud.Panel_Options);
		StatsGUISystem stats = Add<StatsGUISystem>(list);
		stats.StatsList = Resources.Load("StatsList", typeof(TextAsset)) as TextAsset;
		stats.statsGrid = Add<UIGrid>(Child("StatsGrid", list));
		stats.statPrefab = Row("stat");
		stats.categPrefab = Row("category");
		Buttons(hud.Panel_Options, stats, "createList");

		Add<Statistics>(Child("DebugOverlay", hud.gameObject));
		Add<CreateInPlay>(Child("InPlayAd", hud.Panel_Menu));
	}

	/// <summary>A row template of the stats list: its first child holds the name and value labels.</summary>
	static GameObject Row(string name)
	{
		GameObject row = GameObject.Prefab(name);
		GameObject inner = Child("Row", row);
		Child("Name", inner).AddComponent<UILabel>();
		Child("Value", inner).AddComponent<UILabel>();
		return row;
	}

	static UILabel Label(string name, GameObject parent, bool active = true)
	{
		return Add<UILabel>(Child(name, parent, active));
	}

	/// <summary>The HUD root, with the multiplier label HUDControl finds by its tag.</summary>
	static HUDControl Hud()
	{
		GameObject hudObject = Root("HUD");
		hudObject.tag = "hud";
		hudObject.transform.position = new Vector3(0, 1000, 0);
		Label("ScoreMulti", hudObject).gameObject.tag = "score_multi";
		return Add<HUDControl>(hudObject);
	}

	/// <summary>The notifications and power-up tutorials, each shown on a label of its own.</summary>
	static void Messages(GameObject logic)
	{
		Add<NotificationSystem>(logic).label = Label("Notification", logic, false);
		Add<TutorialSystem>(logic).label = Label("Tutorial", logic, false);
	}

	/// <summary>Three challenge boxes under the parent, each holding labels of the given names.</summary>
	static GameObject[] Boxes(GameObject parent, params string[] labels)
	{
		return Enumerable.Range(0, 3).Select(i =>
		{
			GameObject box = Child("Challenge" + i, parent);
			foreach (string label in labels) Label(label, box);
			return box;
		}).ToArray();
	}

	/// <summary>
	/// The quests panel, the challenges shown during a run, the quest summary and best stats on the pause and
	/// stats panels, the end-of-run quest panel that the continue panel's flip shows, and the stats panel's buttons.
	/// </summary>
	static void QuestScreens(HUDControl hud)
	{
		GameObject questsPanel = Child("Panel_Quests", hud.gameObject, false);
		QuestsGuiSystem quests = Add<QuestsGuiSystem>(questsPanel);
		quests.challengesGrid = Add<UIGrid>(Child("Challenges", questsPanel));
		quests.challengeboxes = Boxes(quests.challengesGrid.gameObject, "Progress", "Title", "Info");
		for (int i = 0; i < 3; i++) Button(i.ToString(), quests.challengeboxes[i], quests, "skipChallenge");
		quests.questAwardPlayed = new bool[3];
		Button("Quests", hud.Panel_Menu, quests, "openQuestsPanel");
		Button("CloseQuests", questsPanel, quests, "closeQuestsPanel");

		GameObject inRun = Child("RunChallenges", hud.gameObject);
		ChallengesGuiSystem challenges = Add<ChallengesGuiSystem>(inRun);
		challenges.challengesGrid = Add<UIGrid>(Child("ChallengesGrid", inRun));
		challenges.challengeboxes = Boxes(challenges.challengesGrid.gameObject, "Info", "FullInfo");
		challenges.infos = challenges.challengeboxes.Select(box => box.transform.Find("Info").GetComponent<UILabel>()).ToArray();
		challenges.fullInfos = challenges.challengeboxes.Select(box => box.transform.Find("FullInfo").GetComponent<UILabel>()).ToArray();
		Add<ChallengesGuiTruck>(Child("QuestSummary", hud.Panel_Pause));
		Add<bestStatsTruck>(Child("BestStats", hud.Panel_Stats));

		// The continue panel's flip shows the quest panel at its end
		hud.ContinueAnimation = hud.Panel_Continue.AddComponent<Animation>();
		hud.ContinueAnimation.clip = new AnimationClip { name = "EndPanelFlip" };
		hud.ContinueAnimation.clip.SetCurve("Panel_EndQuest", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
		EndPanelQuestSystem endQuest = Add<EndPanelQuestSystem>(Child("Panel_EndQuest", hud.Panel_Continue, false));
		endQuest.HudControl = hud;
		endQuest.Animations = endQuest.gameObject.AddComponent<Animation>();
		endQuest.NextBtn = Button("Next", endQuest.gameObject, endQuest, "Next").gameObject;
		endQuest.NextBtn.SetActive(false);
		foreach (string label in new[] { "questID", "questIDBevel", "rewardLabel" })
			typeof(EndPanelQuestSystem).GetField(label).SetValue(endQuest, Label(label, endQuest.gameObject));

		endPanelLogic endPanel = Add<endPanelLogic>(hud.Panel_Stats);
		hud.endPanelLogic = endPanel;
		foreach (string handler in new[] { "EndButton1", "EndButton2", "buyDoubleCoins", "socialAuthenticate", "fastForwardStats" })
			Button(handler, hud.Panel_Stats, endPanel, handler);
		// Each gift is clicked on its own object, hidden until the gift bar reaches it
		foreach (string gift in new[] { "giftRocket", "giftGhost", "giftGas", "giftEgg", "giftHeart" })
		{
			GameObject giftObject = Button(gift + "Click", hud.Panel_Stats, endPanel, gift + "Click").gameObject;
			giftObject.SetActive(false);
			typeof(endPanelLogic).GetField(gift).SetValue(endPanel, giftObject);
		}
	}

	/// <summary>
	/// The rider's look and its power-ups, which ghosting goes through: the character and bike bodies, the bike's
	/// sound (the rider's own source), the timer rings on the HUD panel, each a ring object holding its sprite.
	/// </summary>
	static ClickableCollectiblesLogic Ghosting(GameObject logic, GameObject hudPanel, GameObject ghost, out characterSelection selection)
	{
		selection = Add<characterSelection>(logic);
		selection.CharacterBody = Child("CharacterBody", logic);
		selection.CharacterBody.AddComponent<SkinnedMeshRenderer>();
		selection.BikeBody = Child("BikeBody", logic);
		selection.BikeBody.AddComponent<MeshFilter>();
		selection.BikeBody.AddComponent<MeshRenderer>();
		selection.characters = Meshes(16);
		selection.bikes = Meshes(16);
		ClickableCollectiblesLogic collectibles = Add<ClickableCollectiblesLogic>(logic);
		AudioSource bike = ghost.GetComponent<AudioSource>();
		((AudioSystem)made[typeof(AudioSystem)]).bikeAudioSource = bike;
		collectibles.ghostBikeAudioSource = bike;
		collectibles.startSmoke = Child("planeSmoke", logic);
		collectibles.startSmoke.AddComponent<ParticleEmitter>();
		foreach (string timer in new[] { "x2Timer", "MagnetTimer", "ArmorTimer", "GhostTimer", "NitroTimer", "AirplaneTimer", "HeadstartTimer" })
			typeof(ClickableCollectiblesLogic).GetField(timer).SetValue(collectibles, Add<UISprite>(Child(timer, Child(timer + "Ring", hudPanel, false))));
		return collectibles;
	}

	/// <summary>What the scene's inspector holds beyond the objects: the end panel counts its gift points from
	/// "0" and starts with its heroic badges, its totals panel hidden.</summary>
	static void Settle()
	{
		endPanelLogic endPanel = (endPanelLogic)made[typeof(endPanelLogic)];
		endPanel.totalGiftPoints.text = "0";
		endPanel.badgeTotalPanel.SetActive(false);

		// The store's prices
		HQSystem store = (HQSystem)made[typeof(HQSystem)];
		store.cost_Ghosting = 1000;
		store.cost_Rockets = 1500;
		store.cost_Canisters = 1000;
		store.cost_Eggs = 2500;
		store.cost_Hs = 2000;
		store.upgradesCosts = new[] { 1000, 2500, 5000, 10000, 20000, 40000 };

		// A friend's marker carries the friend's portrait; the street marker it drops falls
		MarkersSystem markers = (MarkersSystem)made[typeof(MarkersSystem)];
		markers.FBIconMarker = GameObject.Prefab("FBIconMarker");
		GameObject portrait = new GameObject("Portrait");
		portrait.transform.parent = markers.FBIconMarker.transform;
		Child("Picture", portrait).AddComponent<UITexture>();
		markers.FBMarker = GameObject.Prefab("FBMarker");
		markers.FBMarker.AddComponent<Rigidbody>();

		// The friends board sends to the address the friends-board test level uses
		((FriendsBoard)made[typeof(FriendsBoard)]).FriendsBoardServiceURL = FriendsBoardURL;
	}

	/// <summary>
	/// A VR challenge: the street moves toward the rider once the countdown ends, and a box at its end ends it.
	/// vr1 (the tutorial) counts the jumps into the box above the road and shows the glide tutorial on the way;
	/// vr2 (ghosting) counts the boxes behind the two walls that only a ghost passes (a double tap).
	/// </summary>
	static void VrLevel(string name)
	{
		SmoothCameraAdvanced follow = Stage();
		GameObject street = Root("StreetObjects");
		Add<TutorialMovement>(street);
		GameObject logic = Root("TutorialLogic");
		logic.transform.position = new Vector3(0, 2000, 0);
		TutorialLogic tutorial = Add<TutorialLogic>(logic);
		tutorial.TutorialType = TutorialLogic.tutorialType.challenge;
		if (name == "vr1")
		{
			Box<Collider>(Along(street, "JumpTrigger", 40), new Vector3(8, 1, 1), new Vector3(0, 2.5f, 0), true).gameObject.AddComponent<triggerStat>().statName = "Run_JumpObstacles";
			Box<Collider>(Along(street, "GlideTrigger", 70), new Vector3(8, 4, 1), new Vector3(0, 2, 0), true).gameObject.AddComponent<GlideTutorial>();
			tutorial.statCounting = "Run_JumpObstacles";
			tutorial.statTarget = 1;
		}
		else
		{
			foreach (float z in new[] { 40f, 70f })
			{
				GameObject wall = Along(street, "Wall", z);
				wall.layer = 8;
				Box<Collider>(wall, new Vector3(8, 3, 1), new Vector3(0, 1.5f, 0));
				wall.AddComponent<Rigidbody>().isKinematic = true;
				Box<Collider>(Along(street, "Behind", z + 3), new Vector3(8, 3, 1), new Vector3(0, 1.5f, 0), true).gameObject.AddComponent<triggerStat>().statName = "Run_ChallengeTrigger";
			}
			tutorial.statCounting = "Run_ChallengeTrigger";
			tutorial.statTarget = 2;
		}
		Box<Collider>(Along(street, "StreetEnd", 150), new Vector3(8, 4, 1), new Vector3(0, 1, 0), true).gameObject.AddComponent<tutorialEnd>();

		ghostControler rider = Rider();
		rider.SceneControl = ghostControler._sceneControl.tutorial;
		rider.GameLogic = logic;
		follow.target = rider.transform;

		tutorial.challengeEndPanel = Child("ChallengeEndPanel", logic);
		tutorial.challengeEndPanel.transform.localScale = new Vector3(0, 1, 1);
		Buttons(tutorial.challengeEndPanel, tutorial, "Return", "Reload");
		Button("Next", tutorial.challengeEndPanel, tutorial, "loadNext");
		Messages(logic);

		// What a double tap's ghosting goes through: the HUD's multiplier, the rider's look, the power-ups
		HUDControl hud = Hud();
		hud.Elements = new GameObject[0];
		characterSelection selection;
		Ghosting(logic, hud.gameObject, rider.gameObject, out selection);
		Add<CurvedControls>(logic);
		Add<HQSystem>(logic);
	}

	static GameObject Along(GameObject street, string name, float z)
	{
		GameObject go = Child(name, street);
		go.transform.localPosition = new Vector3(0, 0, z);
		return go;
	}

	/// <summary>What every level has: the camera with the audio listener, the audio, the ground.</summary>
	static SmoothCameraAdvanced Stage()
	{
		// Camera, with the audio listener
		GameObject cameraHolder = Root("CameraHolder");
		GameObject cam = Child("Main Camera", cameraHolder);
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 3, -4.5f);
		Add<Camera>(cam);
		Add<AudioListener>(cam);
		cam.AddComponent<AudioSource>();
		SmoothCameraAdvanced follow = Add<SmoothCameraAdvanced>(cam);
		Add<cameraLayerClippings>(cam).coinsClipping = 40;

		// Audio: AudioSystem indexes its clips by the 51 names of its Start list, in that order
		GameObject audio = Root("AudioSystem");
		AudioSystem sound = Add<AudioSystem>(audio);
		sound.AudioClips = "climb,closeLeft,closeRight,coinGroupSuccess2,CollectibleCollect,Crash,Crash1,driveby0,driveby1,flapWings,gasFill,gulp,Jump,land,lootcoin1,lootcoin2,rings,rocket2,scooterPassBy,signSpin,Spring Bass2,starCollect,StartBoing,tally,Voice_boyHooray1,Voice_boyHooray2,Voice_boyHooray3,Voice_boyHooray4,Voice_boyHooray5,Voice_boyOh,whoosh2,winSound,woosh5,Voice_boyCrash,warpWhoosh2,armorLand,armorLost,Ding,blip,award,coinGroupSuccess,cash,Button_Sound_03,Success,buzzer,positive,endrun,buttonclick,nitro,woodbreak,glass-break"
			.Split(',').Select(clip => new AudioClip(clip)).ToArray();
		foreach (string source in new[] { "musicAudioSource", "ambientAudioSource", "bikeAudioSource", "sirenAudioSource", "sirenBackAudioSource", "nitroAudioSource" })
			typeof(AudioSystem).GetField(source).SetValue(sound, Child(source, audio).AddComponent<AudioSource>());
		sound.sirenAudioSource.clip = new AudioClip("siren");
		sound.sirenBackAudioSource.clip = new AudioClip("sirenBack");
		sound.nitroAudioSource.clip = new AudioClip("nitro");
		// The siren fades in and out through the tween on its source
		sound.sirenTWeen = sound.sirenAudioSource.gameObject.AddComponent<TweenVolume>();
		sound.sirenTWeen.from = 0;

		// The ground the rider rides on, on the ground layer
		GameObject ground = Root("Ground");
		ground.layer = 13;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		Box<Collider>(ground, new Vector3(20, 1, 2000), Vector3.zero);
		return follow;
	}

	/// <summary>The rider: a parent that slides between the lanes, the rider with its controller, the crash tester.</summary>
	static ghostControler Rider()
	{
		GameObject player = Root("Player");
		GameObject riderHolder = Child("RiderHolder", player);
		GameObject ghost = Child("Ghost", riderHolder);
		// The controller's size is the one the game gives back after a headstart
		CharacterController controller = Box<CharacterController>(ghost, new Vector3(1, 1.14f, 1), new Vector3(0, 0.57f, 0));
		ghost.AddComponent<AudioSource>();
		ghost.AddComponent<Animation>();
		ghostControler rider = Add<ghostControler>(ghost);
		rider.controller = controller;
		rider.thisGameObjectChild = ghost;
		rider.lanes = new[] { -2.5f, 0f, 2.5f };
		rider.vertLanes = new[] { 0f, 3f, 6f };
		rider.ActiveLane = 1;
		rider.CharacterAnimation = Add<Animation>(Child("Body", ghost));
		rider.actorBody = rider.CharacterAnimation.gameObject;
		rider.actorBody.AddComponent<SkinnedMeshRenderer>();
		rider.wingsAnimation = Add<Animation>(Child("Wings", ghost));
		rider.wingsAnimation.clip = new AnimationClip { name = "wingsAnimation" };
		GameObject tester = Child("CrashTester", ghost);
		tester.transform.localPosition = new Vector3(-8.18f, 3.5f, 0.36f);
		Box<Collider>(tester, new Vector3(1, 1, 1), new Vector3(8.18f, -2.5f, 0.5f), true);
		Add<vehicleCheck>(tester);
		rider.crashTester = tester.transform;
		rider.coinImgs = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject img = Child("coinImg" + i, riderHolder, false);
			Child("coinMesh", img).AddComponent<MeshRenderer>();
			iTweenPath path = img.AddComponent<iTweenPath>();
			path.pathName = i == 0 ? "coinDrop" : "";
			path.nodes = new List<Vector3> { Vector3.zero, Vector3.one, Vector3.one, Vector3.one };
			return img;
		}).ToArray();
		return rider;
	}

	static Mesh[] Meshes(int count)
	{
		return Enumerable.Range(0, count).Select(i => new Mesh()).ToArray();
	}

	/// <summary>
	/// A course block: 30 long, its placements read from Resources/blocksData/&lt;name&gt; into its parts
	/// StreetObjects (0), Collectibles (1) and Coins (2), which nitro shrinks.
	/// </summary>
	static GameObject Block(string name, BlocksSpawner spawner)
	{
		GameObject block = GameObject.Prefab(name);
		Box<Collider>(block, new Vector3(10, 0.1f, 30), new Vector3(0, -1, 15), true).enabled = false;
		// Handed back two blocks behind, once the timed triggers it places (slow motion, close-up) have run their course
		rePool handBack = block.AddComponent<rePool>();
		handBack.spawnmanager = spawner;
		handBack.BlockLength = -60;
		SerializedObjectsSpawner objects = block.AddComponent<SerializedObjectsSpawner>();
		objects.filename = name;
		objects.Parents = new[] { "StreetObjects", "Collectibles", "Coins" }.Select(part => Child(part, block).transform).ToArray();
		return block;
	}

	/// <summary>What the blocks place: coins, star groups, power-up pick-ups, obstacles and the scenery.</summary>
	static IEnumerable<GameObject> Pieces()
	{
		GameObject coin = Coin(GameObject.Prefab("coin"), 0);
		coin.transform.localPosition = Vector3.zero;
		yield return coin;

		// A star group: five coins of one fire group
		GameObject stars = GameObject.Prefab("starGroup");
		for (int i = 0; i < 5; i++) Coin(Child("star", stars), 1).transform.localPosition = new Vector3(0, 0, 2 * i);
		yield return stars;

		// The power-ups, each in a Collectible3DItem holder beside its light
		foreach (string pickUp in new[] { "x2Collect", "Magnet", "Armor", "Rocket", "EggCollect", "HeadStart", "GasTank", "Ghost", "Nitro", "Airplane" })
		{
			GameObject holder = GameObject.Prefab("pick" + pickUp);
			Child("Light", holder);
			GameObject item = Child(pickUp, holder);
			item.layer = 9;
			Box<Collider>(item, Vector3.one, new Vector3(0, 1, 0), true);
			Child("mesh", item).AddComponent<MeshRenderer>();
			Collectible3DItem pick = holder.AddComponent<Collectible3DItem>();
			pick.collectiblesList = new[] { item };
			pick.percents = new[] { 100 };
			yield return holder;
		}

		// Obstacles on the obstacles layer; the crash tester meets them through their Rigidbody
		yield return Obstacle("obstacle", new Vector3(2, 2, 1), 1);
		GameObject glass = Obstacle("Glass", new Vector3(2, 2, 0.2f), 1);
		glass.AddComponent<MeshRenderer>();
		glass.AddComponent<BreakGlass>();
		yield return glass;
		GameObject car = Obstacle("Car", new Vector3(2, 1.5f, 4), 0.75f);
		car.AddComponent<MeshRenderer>();
		vehicle drive = car.AddComponent<vehicle>();
		drive.Direction = vehicle.direction.coming;
		yield return car;

		// A low hurdle to jump, with the box above it that counts the jump; a bar to duck under, with the box behind it
		GameObject hurdle = Obstacle("Hurdle", new Vector3(2, 1, 1), 0.5f);
		Box<Collider>(Child("JumpBox", hurdle), new Vector3(2, 1, 1), new Vector3(0, 2.1f, 0), true).gameObject.AddComponent<triggerStat>().statName = "Run_JumpObstacles";
		yield return hurdle;
		GameObject bar = Obstacle("DuckBar", new Vector3(2, 1.2f, 1), 2);
		Box<Collider>(Child("DuckBox", bar), new Vector3(2, 1, 0.5f), new Vector3(0, 0.5f, 1.5f), true).gameObject.AddComponent<triggerStat>().statName = "Run_DuckObstacles";
		yield return bar;

		// A jumper, and an AI rider that drifts into one
		GameObject jumper = GameObject.Prefab("Jumper");
		Box<Collider>(Child("Spring", jumper), new Vector3(2, 0.3f, 1), new Vector3(0, 0.15f, 0), true).gameObject.AddComponent<extraJump>().extraSpeed = 2;
		yield return jumper;
		GameObject aiRider = GameObject.Prefab("AIRider");
		aiRider.AddComponent<AI_Rider>();
		aiRider.AddComponent<movingObject>();
		GameObject aiController = Child("Controller", aiRider);
		Box<CharacterController>(aiController, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
		aiController.AddComponent<MoveActions>();
		yield return aiRider;

		// The police, wide across the road, and the camera's slow motion and close-up
		GameObject police = GameObject.Prefab("PoliceCars");
		Box<Collider>(police, new Vector3(8, 3, 1), new Vector3(0, 1.5f, 0), true);
		police.AddComponent<Animation>();
		police.AddComponent<policeAnimations>();
		police.AddComponent<copAnimationsSounds>();
		yield return police;
		foreach (cameraEffect.effect effect in new[] { cameraEffect.effect.slomo, cameraEffect.effect.closeup })
		{
			GameObject camera = GameObject.Prefab(effect.ToString());
			Box<Collider>(camera, new Vector3(8, 8, 1), new Vector3(0, 4, 0), true);
			camera.AddComponent<cameraEffect>().EffectRequest = effect;
			yield return camera;
		}

		// What the rider's ray sets playing, a drifting balloon, a bonus
		GameObject animated = GameObject.Prefab("AnimateTrigger");
		animated.layer = 17;
		Box<Collider>(animated, new Vector3(2, 2, 1), new Vector3(0, 1, 0), true);
		animated.AddComponent<Animation>().clip = new AnimationClip { name = "AnimateTrigger" };
		animated.AddComponent<AnimateTrigger>();
		yield return animated;
		GameObject balloon = GameObject.Prefab("Balloon");
		balloon.AddComponent<MeshRenderer>();
		balloon.AddComponent<movingObject>();
		yield return balloon;
		GameObject bonus = GameObject.Prefab("Bonus");
		bonusLogic bonuses = bonus.AddComponent<bonusLogic>();
		bonuses.bonuses = new[] { "Rate", "Follow", "Like" }.Select(b => Child(b, bonus)).ToArray();
		bonuses.chances = new[] { 34, 33, 33 };
		yield return bonus;
	}

	/// <summary>A coin: a box on the coins layer with the coin's renderer as its first child.</summary>
	static GameObject Coin(GameObject coin, int fireGroup)
	{
		coin.layer = 12;
		Box<Collider>(coin, new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0, 0.5f, 0), true);
		GameObject mesh = Child("coinMesh", coin);
		mesh.transform.localPosition = new Vector3(0, 0.5f, 0);
		mesh.AddComponent<MeshRenderer>();
		coinFlip flip = mesh.AddComponent<coinFlip>();
		flip.fireGroupID = fireGroup;
		flip.fireGroupSum = 5 * fireGroup;
		return coin;
	}

	/// <summary>An obstacle on the obstacles layer, standing on the road.</summary>
	static GameObject Obstacle(string name, Vector3 size, float centerY)
	{
		GameObject obstacle = GameObject.Prefab(name);
		obstacle.layer = 8;
		Box<Collider>(obstacle, size, new Vector3(0, centerY, 0));
		obstacle.AddComponent<Rigidbody>().isKinematic = true;
		return obstacle;
	}

	/// <summary>
	/// Gives every null inspector field of the game's scripts an object: the level's own instance of
	/// that script where there is one, else a plain child object named after the field.
	/// </summary>
	static void Wire()
	{
		Queue<MonoBehaviour> todo = new Queue<MonoBehaviour>();
		foreach (GameObject root in roots)
			foreach (MonoBehaviour mb in root.transform.GetComponentsInChildren<MonoBehaviour>(true))
				todo.Enqueue(mb);
		Assembly game = typeof(ghostControler).Assembly;
		while (todo.Count > 0)
		{
			MonoBehaviour mb = todo.Dequeue();
			if (mb.GetType().Assembly != game) continue;
			foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Left empty: without a RoadLabel the countdown floats up as HUD text
				if (f.Name == "RoadLabel") continue;
				if (f.GetValue(mb) != null && !(f.GetValue(mb) is UnityEngine.Object && !(UnityEngine.Object)f.GetValue(mb))) continue;
				object value = Make(f.FieldType, f.Name, mb.gameObject, todo);
				if (value != null) f.SetValue(mb, value);
			}
		}
	}

	/// <summary>A plain object for a field, far below the road so that its boxes meet nothing there.</summary>
	static GameObject Placeholder(string name, GameObject owner)
	{
		GameObject go = Child(name, owner);
		go.transform.position = new Vector3(0, -10000, 0);
		return go;
	}

	static object Make(Type type, string name, GameObject owner, Queue<MonoBehaviour> todo)
	{
		if (type == typeof(GameObject))
		{
			// A plain object carries the widgets scripts look for on it
			GameObject go = Placeholder(name, owner);
			go.AddComponent<UISprite>();
			go.AddComponent<UILabel>();
			return go;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(TextAsset))
			return Activator.CreateInstance(type, true);
		if (type == typeof(Transform)) return Placeholder(name, owner).transform;
		if (type.IsArray && (typeof(Component).IsAssignableFrom(type.GetElementType()) || type.GetElementType() == typeof(GameObject)))
		{
			Array array = Array.CreateInstance(type.GetElementType(), 4);
			for (int i = 0; i < 4; i++) array.SetValue(Make(type.GetElementType(), name + i, owner, todo), i);
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		if (type == typeof(UITweener)) type = typeof(TweenAlpha);
		if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
		Component existing;
		if (type.Assembly == typeof(ghostControler).Assembly)
		{
			if (made.TryGetValue(type, out existing)) return existing;
			existing = (Component)UnityEngine.Object.FindObjectOfType(type);
			if (existing != null || !stand) return existing;
		}
		Component c = Placeholder(name, owner).AddComponent(type);
		if (c is UIButton) c.gameObject.AddComponent<Collider>();
		if (type.Assembly == typeof(ghostControler).Assembly) made[type] = c;
		if (c is MonoBehaviour) todo.Enqueue((MonoBehaviour)c);
		return c;
	}
}
