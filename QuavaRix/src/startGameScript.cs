/*
 * Drives the run lifecycle of the main scene. Start caches the camera, actor and moving-object
 * poses and picks the city, fields or desert start set from player statistics. startGame plays a
 * timed intro coroutine, with the actor moving in and the cops animating before world movement
 * begins, while startFastGame skips the intro. Both check TimedReward, reset run statistics and
 * the HUD, load rocket counts and add score markers. resetGame restores the cached poses and the
 * start scene after a run, and static events let other code react to each of the three
 * transitions.
 */
using UnityEngine;
using System.Collections;

public class startGameScript : MonoBehaviour {
    //scripts
    public WorldMovement worldMove;
    public HUDControl HUD;
    public BlocksSpawner blockSpawner;
    public MarkersSystem Markers;
    public CurvedControls curveScript;
    public ClickableCollectiblesLogic ClickedCollectibles;
    public ghostControler GhostControl;
    public FriendsBoard friendsBoard;

    private SmoothCameraAdvanced cameraScript;
    public TweenPosition IdleTweenCamera;
    public TweenRotation RotateCamera;
    public GasLogic gasLogicScript, newgastodelete;

    //gameobjects
    public GameObject menuPanel;
    public GameObject guiPanel;
    public GameObject actor;
    public GameObject policeCar;
    public Transform MovingObjects;
    public GameObject startSmoke;
    public Transform movingWorld;
    public GameObject startSet;
    public Animation cop1Animation;
    public Animation cop2Animation;
    public GameObject startCars;
    public Animation startCarsAnimation;
    public Animation copCatchingGhost;
    public GameObject Cloud;
    public UILabel GUI_userLevel;
    private Camera cachedCamera;
    private Vector3 cameraPosition;
    private Quaternion cameraRotation;
    private Vector3 actorStartPosition;
    private Vector3 movingObjectsStartPosition;

    public Animation CameraCopsFocus;
    public Vector3 Curviness = new Vector3(0f,-1,35);
    /// <summary>
    /// Set to 1 by startGameSequence and back to 0 only at its end, so startGame ignores calls
    /// during the 12.2 s intro; startFastGame neither checks nor sets it.
    /// </summary>
    private int hasStarted = 0;
    public AudioSource music;
    public Animation menuBtnsAnim;
    public GameObject HSButton;

    //Main packages affecting ghost meshes
    public GameObject wingHolderLeft;
    public GameObject wingHolderRight;
    public Mesh[] wingsLeft;
    public Mesh[] wingsRight;
    public GameObject rocketHolder;
    public Mesh[] rockets;

    //Spawner Start Sets
    public GameObject desertStartSet;
    public GameObject cityStartSet;
    public GameObject fieldsStartSet;

    //HomeScreen Button Playback on Fast Start
    public UIButton endPanelHome;

    public static event System.Action OnResetGame;
    public static event System.Action OnStartGame;
    public static event System.Action OnFastStartGame;
	
	void Start()
	{
        if (curveScript)
        {
            curveScript.resetCurve(0, -1, 35);
        }
        // These snapshots are taken once and reused by every resetGame to put the camera, actor
        // and moving objects back.
        cachedCamera = Camera.main;
        cameraPosition = Camera.main.transform.position;
        cameraRotation = Camera.main.transform.rotation;
        cameraScript = Camera.main.GetComponent<SmoothCameraAdvanced>();
        actorStartPosition = actor.transform.position;
        movingObjectsStartPosition = MovingObjects.position;
        if (GameCoreLogic.CameraEffectSet == 0)
        {
          BedbugCamCtrl.Defaults();
        }

        // Toggle the city start set
        if (QuavaRix.StatsSystem.PlayerStatistics.getValue("Block_City") == 1)
        {
            // Exactly one start set ends up active. City wins over fields when both flags are 1,
            // and desert is the fallback; resetGame repeats this same choice.
            NGUITools.SetActive(desertStartSet, false);
            NGUITools.SetActive(cityStartSet, true);
            NGUITools.SetActive(fieldsStartSet, false);
        }
        else if (QuavaRix.StatsSystem.PlayerStatistics.getValue("Block_Fields") == 1)
        {
            NGUITools.SetActive(desertStartSet, false);
            NGUITools.SetActive(cityStartSet, false);
            NGUITools.SetActive(fieldsStartSet, true);
        }
        else
        {
            NGUITools.SetActive(desertStartSet, true);
            NGUITools.SetActive(cityStartSet, false);
            NGUITools.SetActive(fieldsStartSet, false);
        }
	}
	
	public void startGame()
	{
		if (hasStarted == 1) return; //Prevents Multiple Starts
			
		// When the user can't play, startGame does nothing, whereas startFastGame routes them
		// through the home button.
		if (TimedReward.CanUserPlay())
		{
            //achievements call
            BedbugAchievements.reportProgressOn("Total_plays", 1f);


            CameraCopsFocus.Play();
            // StartCoroutine runs the sequence up to its first wait at once, so OnStartGame fires
            // after the stats and HUD resets but 4.2 s before the world starts moving.
            StartCoroutine(startGameSequence());
            GoogleAnalytics.LogPage("Start_game");
            AudioSystem.BikeVolume(0.7f);

            if (OnStartGame != null)
			{
				OnStartGame();
			}
		}
        
	}


	//NO motion to start run
	public void startFastGame()
	{
		if (TimedReward.CanUserPlay())
		{

            //achievements call
            BedbugAchievements.reportProgressOn("Total_plays", 1f);


            GoogleAnalytics.LogPage("Start_game");
            HUD.Menu_GUI(false);
			CameraCopsFocus.Play("CameraStartAnim");	
			StartCoroutine(startFastGameSequence());
            AudioSystem.BikeVolume(0.7f);

            if (OnFastStartGame != null)
			{
				OnFastStartGame();
			}
		}
		//Checks to see if user has Plays, if not it will send them to the timedreward scene
		else {
			print ("Main Scene & Menu Open");
			// Runs the end panel Home button's onClick delegates as if it had been pressed.
			EventDelegate.Execute(endPanelHome.onClick);
		}
	}
	
	

	IEnumerator startFastGameSequence()
    {
        // animType 4 hides the ghost mesh, head and rocket and shows budgerTires; every other
        // value does the reverse. startGameSequence repeats this toggle.
        if (GhostControl.animType == 4)
        {
            GhostControl.ghostMesh.enabled = false;
            NGUITools.SetActive(GhostControl.actorHead, false);
            NGUITools.SetActive(GhostControl.actorRocket, false);
            NGUITools.SetActive(GhostControl.budgerTires, true);
        }
        else
        {
            GhostControl.ghostMesh.enabled = true;
            NGUITools.SetActive(GhostControl.actorHead, true);
            NGUITools.SetActive(GhostControl.actorRocket, true);
            NGUITools.SetActive(GhostControl.budgerTires, false);
        }
		
		
		//Resets the ghost and center
		iTween.MoveTo(actor, iTween.Hash( "z", -14, "time", 0.0f, "islocal", true)); 	
		// The zero-time tween puts the actor at local z -14. With the parent at z 11.8 and no
		// parent rotation or scale, that is world z -2.2, close to the z -2 the full intro tweens
		// to.
		actor.transform.parent.transform.position = new Vector3(0, 0, 11.8f);
		
		NGUITools.SetActive(GhostControl.pauseBtn, true);

        //reset run stats
        QuavaRix.StatsSystem.PlayerStatistics.resetRunStatistics();
		
		//Reset CollectibleSystem
		ClickedCollectibles.emptyCollectiblesList();
		
		HUD.ResetGUI();
        HUD.setLevel(QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level"));
        startSmoke.GetComponent<ParticleSystem>().enableEmission = false;
        // Damping is a static shared through SmoothCameraAdvanced; it stays at 1 until the end of
        // this coroutine sets it to 8.
        SmoothCameraAdvanced.Damping = 1f;
        startCarsAnimation.Stop();
        startCars.SetActive(false);
        curveScript.animToCurve(Curviness);
        StartCoroutine(HUD.getReady());

        WorldMovement.startTime = Time.timeSinceLevelLoad;
        worldMove.enabled = true;
        WorldMovement.timeStopped = 0;
		
		// After 1.5 s the headstart button appears if any are owned and is hidden 7 s later; the
		// full start shows it for 5 s.
		yield return new WaitForSeconds(1.5f);
		
		if (QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Headstarts") > 0) {
			NGUITools.SetActive(HSButton, true);
		}

        HUD.Menu_GUI(false);
        HUD.Game_HUD(true);
        HUD.addGhostings();

        // Rockets are starting plus owned rockets, truncated to int, and specialBike 1, 6 or 7
        // adds 5. For example, 3 starting and 2 owned on bike 6 give 10.
        GhostControl.fireJumpsLeft = (int)(QuavaRix.StatsSystem.PlayerStatistics.getValue("Game_Starting_Rockets") + QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Rockets"));
        int specialBike = GhostControl.specialBike;
        if (specialBike == 1 || specialBike == 6 || specialBike == 7)
        {
            GhostControl.fireJumpsLeft += 5;
        }
        HUD.resetRockets(GhostControl.fireJumpsLeft);
        // For specialBike 2, User_Level is updated with 2 here and with -2 in resetGame. On this
        // path that happens after HUD.setLevel; startGameSequence does it before.
        if (specialBike == 2) {
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Level", 2, true);
		}

        AudioSystem.PlaySound("whoosh2", false, 0);
        music.volume = 0.4f;

        Markers.AddFriendMarkers();
		// Here the best-score marker is added at any best score; startGameSequence adds it only
		// above 200.
		Markers.AddMarker(MarkersSystem.markerType.best, (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Best_Score"));
		// A challenge marker is added only when isChallenged gives a positive target after the int
		// conversion.
		int challengeMarkerTarget = (int)QuavaRix.QuestSystem.OpenQuest.isChallenged("Run_Score");
        if (challengeMarkerTarget > 0) {
            Markers.AddMarker(MarkersSystem.markerType.questChallenge, challengeMarkerTarget);
        }
	
		GhostControl.resetAnimation();
		GhostControl.ActiveLane = 1;
		yield return new WaitForSeconds(7.0f);
		NGUITools.SetActive(HSButton, false);

        SmoothCameraAdvanced.Damping = 8f;
	}
	
	IEnumerator startGameSequence()
	{
		hasStarted = 1;

        int specialBike = GhostControl.specialBike;
        if (specialBike == 2) {
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Level", 2, true);
		}
		
		AudioSystem.PlaySound("scooterPassBy", false, 0);	
		if (GhostControl.animType == 4)
        {
            GhostControl.ghostMesh.enabled = false;
            NGUITools.SetActive(GhostControl.actorHead, false);
            NGUITools.SetActive(GhostControl.actorRocket, false);
            NGUITools.SetActive(GhostControl.budgerTires, true);
        }
        else
        {
            GhostControl.ghostMesh.enabled = true;
            NGUITools.SetActive(GhostControl.actorHead, true);
            NGUITools.SetActive(GhostControl.actorRocket, true);
            NGUITools.SetActive(GhostControl.budgerTires, false);
        }

        startCarsAnimation.Stop();
        startCars.SetActive(false);
        NGUITools.SetActive(GhostControl.pauseBtn, true);
        QuavaRix.StatsSystem.PlayerStatistics.resetRunStatistics();
		
		//Reset CollectibleSystem
		ClickedCollectibles.emptyCollectiblesList();
		
		HUD.ResetGUI();
		HUD.setLevel(QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level"));
		
		AudioSystem.crankUpSiren(true);
		AudioSystem.PlaySound("scooterPassBy", false, 0);	
		// The 3 s tween runs alongside the 0.7, 0.5 and 2 s waits below, so the actor arrives as
		// damping and the curve change at 3.2 s.
		iTween.MoveTo(actor, iTween.Hash( "z", -2, "time", 3.0f, "easetype", "easeOutQuad"));
		
		yield return new WaitForSeconds(0.7f);
		
		cop1Animation.Play("Cop1Set1");
		cop2Animation.Play("Cop2Set1");

        HUD.Menu_GUI(false);

		yield return new WaitForSeconds(0.5f);
		startSmoke.GetComponent<ParticleSystem>().enableEmission = false;


        yield return new WaitForSeconds(2.0f);
        SmoothCameraAdvanced.Damping = 1;
        curveScript.animToCurve(Curviness);


		StartCoroutine(HUD.getReady());

		yield return new WaitForSeconds(1f);

        // World movement starts 4.2 s into the intro (0.7 + 0.5 + 2 + 1). MoveActions.Run is set
        // only on this path, not in startFastGameSequence.
        WorldMovement.startTime = Time.timeSinceLevelLoad;
		worldMove.enabled = true;
		WorldMovement.timeStopped = 0;
		MoveActions.Run = true;

        HUD.Menu_GUI(false);
        HUD.Game_HUD(true);
        HUD.addGhostings();

        GhostControl.fireJumpsLeft = (int)(QuavaRix.StatsSystem.PlayerStatistics.getValue("Game_Starting_Rockets") + QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Rockets"));
        if (specialBike == 1 || specialBike == 6 || specialBike == 7)
        {
            GhostControl.fireJumpsLeft += 5;
        }
        HUD.resetRockets(GhostControl.fireJumpsLeft);

        AudioSystem.PlaySound("whoosh2", false, 0);
        music.volume = 0.4f;

        Markers.AddFriendMarkers();
        if (QuavaRix.StatsSystem.PlayerStatistics.getValue("Best_Score") > 200)
        {
            Markers.AddMarker(MarkersSystem.markerType.best, (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Best_Score"));
        }
        int challengeMarkerTarget = (int)QuavaRix.QuestSystem.OpenQuest.isChallenged("Run_Score");
        if (challengeMarkerTarget > 0) {
            Markers.AddMarker(MarkersSystem.markerType.questChallenge, challengeMarkerTarget);
        }
		GhostControl.resetAnimation();
		GhostControl.ActiveLane = 1;

        // Glide_Level and Rocket_Level index the mesh arrays directly, so each array needs an
        // entry for every level the stats can hold. Only the full start swaps these meshes.
        wingHolderLeft.GetComponent<MeshFilter>().mesh = wingsLeft[(int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Glide_Level")];
        wingHolderRight.GetComponent<MeshFilter>().mesh = wingsRight[(int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Glide_Level")];
        rocketHolder.GetComponent<MeshFilter>().mesh = rockets[(int)QuavaRix.StatsSystem.PlayerStatistics.getValue("Rocket_Level")];

        yield return new WaitForSeconds(3.0f);

        // The headstart button shows at 7.2 s and hides at 12.2 s, just before hasStarted clears.
        if (QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Headstarts") > 0)
        {
            NGUITools.SetActive(HSButton, true);
        }
		
		yield return new WaitForSeconds(5.0f);
		NGUITools.SetActive(HSButton, false);
		
		hasStarted = 0;

        SmoothCameraAdvanced.Damping = 8f;
	}
	
	public void resetGame()
	{
        // The smoothing camera script is switched off before the camera pose is restored below;
        // this class never re-enables it.
        cameraScript.enabled = false;
        int specialBike = GhostControl.specialBike;

        // Toggle the city start set
        if (QuavaRix.StatsSystem.PlayerStatistics.getValue("Block_City") == 1)
        {
            NGUITools.SetActive(desertStartSet, false);
            NGUITools.SetActive(cityStartSet, true);
            NGUITools.SetActive(fieldsStartSet, false);
        }
        else if (QuavaRix.StatsSystem.PlayerStatistics.getValue("Block_Fields") == 1)
        {
            NGUITools.SetActive(desertStartSet, false);
            NGUITools.SetActive(cityStartSet, false);
            NGUITools.SetActive(fieldsStartSet, true);
        }
        else
        {
            NGUITools.SetActive(desertStartSet, true);
            NGUITools.SetActive(cityStartSet, false);
            NGUITools.SetActive(fieldsStartSet, false);
        }

        // Only a run score strictly above Best_Score reports progress and saves the score; an
        // equal score does neither.
        if (QuavaRix.StatsSystem.PlayerStatistics.getValue("Best_Score") < QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_Score"))
        {
            BedbugAchievements.reportProgressOn("Best_Score", QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_Score"), false);
            SocialNetworkingSystem.SaveScore();
        }


		AudioSystem.PlaySound("whoosh2", false, 0);
		music.volume = 0.1f;
		worldMove.reset();
		GhostControl.thisGameObject.transform.position=Vector3.zero;
		GhostControl.ActiveLane = 1;
		GhostControl.resetAnimation();
		// The rocket count is rebuilt without the bonus of 5 that the start sequences add for
		// specialBike 1, 6 or 7.
		GhostControl.fireJumpsLeft = (int)(QuavaRix.StatsSystem.PlayerStatistics.getValue("Game_Starting_Rockets") + QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Rockets"));
		HUD.resetRockets(GhostControl.fireJumpsLeft);
		if (specialBike == 2) {
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Level", -2, true);
		}
        MovingObjects.position=movingObjectsStartPosition;
		
		actor.transform.position = actorStartPosition;
		//set the cam to initial position
		cachedCamera.transform.parent.transform.localPosition = Vector3.zero;
		cachedCamera.transform.position = cameraPosition;
		cachedCamera.transform.rotation = cameraRotation;
		// The field of view is forced to 75, whatever value the camera had when Start ran.
		cachedCamera.fieldOfView=75;
       
		// Only the police car's local x is reset; y and z keep their current values.
		policeCar.transform.localPosition = new Vector3(0, policeCar.transform.localPosition.y, policeCar.transform.localPosition.z);
		copCatchingGhost.Play("policeCatchingGhost");
		copCatchingGhost["policeCatchingGhost"].speed = -1;
		copCatchingGhost["policeCatchingGhost"].time = 0;

        ghostControler.death = 0;
        blockSpawner.resetCourse();
        Markers.resetMarkerSystem();
		HUD.Out();
        cop1Animation.Play("idleCopsEating");
        cop2Animation.Play("idleCop");
		startSmoke.GetComponent<ParticleSystem>().enableEmission = true;
        startCarsAnimation.Play("CarsStartAnimation");
        startCars.SetActive(true);
        AudioSystem.Instance.idleFirstTime = 0;
		TimedReward.UpdateFromStats();
        OptionsSystem.Save();
	
		// OnResetGame fires last, after the scene, stats and options have been restored and saved.
		if (OnResetGame != null)
		{
			OnResetGame();
		}
        
		
	}

}
