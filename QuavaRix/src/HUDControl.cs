/*
 * Runs the in-game HUD and the menu panels. OnEnable subscribes to static ghostControler events
 * and OnDisable removes them; the handlers turn coin, star-group, close-call and ghosting events
 * into PlayerStatistics updates and label changes. Start stores each HUD element's layout position
 * and parks it at startPos; the getReady countdown ends in AnimateIn, which slides the elements
 * back, and Out snaps them away again. While WorldMovement.timeStopped is 0, Update polls
 * Run_Score, and the continue panel runs a timer coroutine that leads to the stats panel. The
 * remaining public methods open and close panels, switching the main camera and the static
 * MenuActive flag that gates the Escape exit dialog.
 */
using System.Collections;
using System;
using QuavaRix.StatsSystem;
using Unibill;
using Unibill.Impl;
using UnityEngine;

/*! @class HUDControl */
public class HUDControl : MonoBehaviour{
	/*! @var GhostController ghosts script */
	public ghostControler GhostController;
	public Animation ContinueAnimation;
	public UILabel RoadLabel;
	public HUDText hdtext;
	public HUDText GhostHUDPop;
	public MarkersSystem Markers;
	public GameObject markerLine;
	public startGameScript StartScript;
	public GameObject[] Elements;
	public UITweener[] ElementTweens;
	/// <summary>
	/// Read by index in step with Elements, in Start and in Out, so it needs at least as many
	/// entries as Elements.
	/// </summary>
	public Vector3[] startPos;
	/// <summary>
	/// Holds seconds of Time.deltaTime, not frames, gathered since the last score refresh.
	/// </summary>
	private float countFrames;
	private Camera GameCamera;
	public GameObject TextLoad;

	// Define for each GUI section
	public UILabel GUI_Score;
	private string points;
	public UILabel GUI_UserLevel;
	public UILabel GUI_Coins;
	public GameObject GUI_CoinsBg;
	public UIPanel GUI_InfoPanel;
	public UILabel GUI_InfoText;
	public UILabel GUI_InfoDepth;

	// End stat GUI Objects
	public GameObject Panel_Stats;
	public Animation endPanelAnimation;
	public UILabel GUI_EndScore;
	public UILabel GUI_EndCoins;
	public UIButton watchAdBtn;

	// Continue Objects
	public GameObject Panel_Continue;
	public UILabel GUI_HeartsLeft;
	public UILabel GUI_HeartsNeeded;
	public UISprite GUI_Continue_Timer;
	/// <summary>
	/// Shown on the continue panel; ResetGUI puts it back to 1.
	/// </summary>
	public int heartsNeeded = 1;

	public UILabel rocketJumpsCount;
	public UILabel ghostingCount;

	public GameObject ghostBonus1;
	public GameObject ghostBonus2;

	private bool pausePanelClosed = true;

	// GameHUD objects
	public int pointsLength = 2;
	/// <summary>
	/// Same rule as pointsLength, for the coin label background; starts at 0, so the first coin
	/// also triggers a move.
	/// </summary>
	public int coinsLength = 0;
	/// <summary>
	/// True means the next openCloseCounters call slides the counter panel down; each call flips
	/// it.
	/// </summary>
	private bool openCounter = true;

	// Menu Objects
	public GameObject Panel_Menu;
	public TweenAlpha Tween_Menu;
	/// <summary>
	/// Static, so every instance shares it: 1 while the menu is shown, 0 once Menu_GUI(false) hides
	/// it. Escape only opens the exit dialog while it is 1.
	/// </summary>
	public static int MenuActive = 1;
	public GameObject Panel_GameHUD;

	public GameObject Panel_Pause;
	public GameObject Panel_Options;
	public GameObject Panel_Credits;
	public GameObject Panel_InfoPop;
	public GameObject Panel_OrientationPop;

	public GameObject Panel_InfoOffersPopup;
	public UISprite OfferImage;
	public UILabel OfferText;

	public GameObject Panel_HQ;
	public GameObject Panel_Friends;
	public GameObject Panel_NoConnection;
	public GameObject Panel_VRChallenges;

	public endPanelLogic endPanelLogic;

	public Color newColorBlue = new Color(0f,213f,254f,0f);

	public GameObject counterPanel;
	public GameObject counterPanelArrow;

	public Animation achievAnimation;
	public UILabel achievLabel;
	public UILabel achievPointsLabel;

	public UIToggle upgradesTabToggle;
	public UIButton upgradesTabSelection;
	public UIToggle upgradesSecToggle;
	public UIButton upgradesSecTabSelection;
	public UIToggle backToggle;
	public UIButton backTabSelection;
	public UIToggle charactersToggle;
	public UIButton charactersTabSelection;

	public Module_ObjectList ObjectList;
	public TweenAlpha StarPanel_FadeOutIn;

	/// <summary>
	/// Filled in Start in the order of Elements, so index i here matches startPos[i] in Out.
	/// </summary>
	private BetterList<HUDElement> HUDElements = new BetterList<HUDElement>();

	/// <summary>
	/// The events are static, so a disabled or destroyed HUD would go on receiving them without the
	/// matching removals in OnDisable.
	/// </summary>
	void OnEnable()
	{
		ghostControler.GhostHitCoin += UpdateCoinsGUI;
		ghostControler.GhostHitFireCoin += UpdateFireCoinsSum;
		ghostControler.AllFireCoinsCollected += AllFireCoinsCollected;
		ghostControler.ghostCloseCall += closeCall;
		ghostControler.notCloseCall += notCloseCall;
		ghostControler.GhostDoubleTaped += doubleTapGhosting;
	}

	void OnDisable()
	{
		ghostControler.GhostHitCoin -= UpdateCoinsGUI;
		ghostControler.GhostHitFireCoin -= UpdateFireCoinsSum;
		ghostControler.AllFireCoinsCollected -= AllFireCoinsCollected;
		ghostControler.ghostCloseCall -= closeCall;
		ghostControler.notCloseCall -= notCloseCall;
		ghostControler.GhostDoubleTaped -= doubleTapGhosting;
	}
	// Use this for initialization
	void Start ()
	{
		// Cached once; turnOnCamera and turnOffCamera switch only this camera.
		GameCamera = Camera.main;

		// Set up the HUD Element start posistions.
		int count = 0;

		foreach (GameObject element in Elements)
		{
			// The editor-placed position is kept as the target for AnimateIn, and the element is
			// then moved off to its start position until the run begins.
			HUDElements.Add(new HUDElement(element, element.transform.localPosition));
			element.transform.localPosition = startPos[count];
			count++;

		}
		// Zero scale hides the marker line until AnimateIn scales it up to 1.
		markerLine.transform.localScale = Vector3.zero;
	}

	// Update is called once per frame
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)&&MenuActive == 1)
		{
			DialogSystem.Dialog("Exit Game","Are you sure you want to exit the game?","Yes","No");
			// Removing before adding keeps a single subscription even when Escape is pressed
			// several times while the dialog is open.
			DialogSystem.OnDialogClicked -= HandleOnDialogClicked;
			DialogSystem.OnDialogClicked += HandleOnDialogClicked;
		}

		// openPausePopup sets this to 1 and closePausePopup sets it back to 0, so the score
		// display stops updating during pause.
		if(WorldMovement.timeStopped == 0)
		{

			countFrames += Time.deltaTime;

			// Refreshes the score label about ten times a second instead of every frame.
			if(countFrames>0.1f)
			{
				countFrames = 0f;

				points = QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_Score")+string.Empty;
				GUI_Score.text = points;

				if(points.Length>pointsLength)
				{
					// Each extra digit moves the score element 26 units left from x 38. Example:
					// "123" is longer than 2, so x = 38 - 26 = 12 and pointsLength becomes 3; at
					// "1234", x = -14.
					iTween.MoveTo(Elements[2],iTween.Hash("x",38f - ((points.Length - 2)*26f), "time",0.5f, "islocal",true));
					pointsLength ++;
				}
			}
		}

	}


	void HandleOnDialogClicked(string button)
	{
		// Only "Select1" quits. Any other answer lets go of the handler; the next Escape subscribes it again.
		if(button == "Select1")
		{
			Application.Quit();
		}else{
			DialogSystem.OnDialogClicked -= HandleOnDialogClicked;
		}
	}
	/// <summary>
	/// Handler for GhostHitCoin; redraws the coin count from Run_Coins.
	/// </summary>
	private void UpdateCoinsGUI()
	{
		string points = QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_Coins")+string.Empty;
		GUI_Coins.text = points;

		if(points.Length > coinsLength)
		{
			// Example: the first coin gives "1", longer than 0, so x = 0; at "10", x = -23. The
			// length grows by one per call, so a jump of two digits takes two calls to catch up.
			iTween.MoveTo(GUI_CoinsBg,iTween.Hash("x", -((points.Length - 1)*23),"time",0.5f, "islocal",true));
			coinsLength ++;
		}

	}

	/// <summary>
	/// Fades the star panel in and registers StarPanelFadeOut to run when the fade-in finishes.
	/// </summary>
	private void StarPanelFadeIn()
	{
		StarPanel_FadeOutIn.from = 0f;
		StarPanel_FadeOutIn.to = 1f;
		StarPanel_FadeOutIn.delay = 0f;
		StarPanel_FadeOutIn.PlayForward();
		StarPanel_FadeOutIn.AddOnFinished(new EventDelegate(this, "StarPanelFadeOut"));
	}

	private void StarPanelFadeOut()
	{
		// Unregistered here so the reverse play, which also ends with a finish, does not call this
		// method again.
		StarPanel_FadeOutIn.RemoveOnFinished(new EventDelegate(this, "StarPanelFadeOut"));
		// Keeps the panel visible for two seconds before fading out; StarPanelFadeIn sets the
		// delay back to 0.
		StarPanel_FadeOutIn.delay = 2f;
		StarPanel_FadeOutIn.PlayReverse();
	}

	/// <summary>
	/// Shows the first sums[0] columns of ObjectList and hides the rest. Example: with sums {2,5}
	/// and five columns, columns 0 and 1 are active and 2 to 4 are hidden. The array needs at least
	/// two entries.
	/// </summary>
	private void UpdateStarSums(int[] sums)
	{
		int i = 0;

		foreach(GameObject column in ObjectList.ObjectList)
		{

			if(i < sums[0])
			{
				// Only a column that has just turned on gets the punch, so columns shown earlier
				// don't animate again.
				if(column.activeSelf == false)
				{

					column.SetActive(true);

					iTween.PunchScale(column, new Vector3(0.4f, 0.4f, 0.4f), 0.5f);

					// When both counts match, the whole star panel punches and fades out at once,
					// without waiting for the fade-in to finish.
					if(sums[0] == sums[1])
					{
						iTween.PunchScale(StarPanel_FadeOutIn.gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.5f);
						StarPanelFadeOut();
					}
				}

			}else{
				column.SetActive(false);
			}
			i++;
		}
	}

	/// <summary>
	/// Handler for GhostHitFireCoin: shows the star panel, updates its columns and plays the
	/// collect sound.
	/// </summary>
	private void UpdateFireCoinsSum(int[] sums)
	{
		StarPanelFadeIn();
		UpdateStarSums(sums);

		AudioSystem.PlaySound("starCollect", 0.3f, false,0);
	}

	/// <summary>
	/// Raises the total and per-run group counters. It adds 50 Run_Coins unless the scene is in
	/// recordProgress, although the "+50 coins" text appears in every case.
	/// </summary>
	private void AllFireCoinsCollected()
	{

		hdtext.Add("Star Group Collected", Color.white,0.1f);
		hdtext.Add("[00ffff]+50 coins[-]", Color.white,0.2f);

		QuavaRix.StatsSystem.PlayerStatistics.updateValue("Total_FireCoinsCompleted",1f,true);
		QuavaRix.StatsSystem.PlayerStatistics.updateValue("Run_FireCoinsCompleted",1f,true);

		AudioSystem.PlaySound("coinGroupSuccess2",0.1f, false,0);


		// Both sides are cast to int because the field and the enum being compared are different
		// types.
		if((int)GhostController.SceneControl != (int) LevelControl.transportStates.recordProgress)
		{
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("Run_Coins", true, 50f,true);
		}
	}

	private void showsuccess()
	{
	}

	/// <summary>
	/// Only the key is localized; addition is appended as it is.
	/// </summary>
	public void PopMessage(string localize, string addition = "")
	{
		hdtext.Add(Localization.Get(localize)+addition, Color.white,0.1f);
	}

	/// <summary>
	/// Counts close calls in the stats and in closeCallinRow, which notCloseCall sets back to zero.
	/// </summary>
	public void closeCall()
	{

		QuavaRix.StatsSystem.PlayerStatistics.updateValue("Total_CloseCalls",1f,true);
		QuavaRix.StatsSystem.PlayerStatistics.updateValue("Run_CloseCalls",1f,true);
		closeCallinRow ++;

		GhostHUDPop.Add(Localization.Get("closecall"), Color.white,0.5f);
	}
	int closeCallinRow = 0;

	public void notCloseCall()
	{
		closeCallinRow = 0;
	}

	/// <summary>
	/// Coroutine: waits 3 s, then shows the three countdown words 1 s apart, about 5 s in all. The
	/// words go to RoadLabel when it is assigned, otherwise to floating HUD text. WaitForSeconds
	/// runs on scaled time, so a pause stretches the countdown.
	/// </summary>
	public IEnumerator getReady()
	{
		yield return new WaitForSeconds(3f);

		AudioSystem.PlaySound("StartBoing", false,0);
		if(RoadLabel == null)
		{
			hdtext.Add(Localization.Get("getready"), Color.yellow,0.1f);
		}else{
			RoadLabel.text = Localization.Get("getready");
		}

		yield return new WaitForSeconds(1f);
		AudioSystem.PlaySound("StartBoing", false,0);
		if(RoadLabel == null)
		{
			hdtext.Add(Localization.Get("set"), Color.yellow,0.1f);
		}else{
			RoadLabel.text =  Localization.Get("set");
		}

		yield return new WaitForSeconds(1f);
		AudioSystem.PlaySound("StartBoing", false,0);
		if(RoadLabel == null)
		{
			hdtext.Add(Localization.Get("go"), Color.yellow,0.1f);
		}else{
			RoadLabel.text = Localization.Get("go");
		}
		AnimateIn();
		AudioSystem.crankUpSiren(false);
	}

	private void hideFireCount(float value)
	{
		GUI_InfoPanel.alpha = value;
	}

	private void resetFireCount()
	{
		ghostControler.activeFireGroupID = 0;
	}

	/// <summary>
	/// Resets the digit counters to their starting values, so the next run's score and coin shifts
	/// start from the first step.
	/// </summary>
	public void ResetGUI()
	{
		GUI_Coins.text = "0";
		pointsLength = 2;
		coinsLength = 0;
		GUI_CoinsBg.transform.localPosition = Vector3.zero;
		countFrames = 0f;
		heartsNeeded = 1;
		turnOnCamera();
		NGUITools.SetActive(Panel_Stats, false);
		NGUITools.SetActive(Panel_Continue, false);
		NGUITools.SetActive(markerLine, false);
		markerLine.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Found by the "score_multi" tag on first use and cached; an object with that tag must exist.
	/// </summary>
	UILabel multi;

	/// <summary>
	/// Every overload ends in setLevel(int); the float one truncates, so 2.9 shows "x2".
	/// </summary>
	public void setLevel()
	{

		int level = (int)QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Level");
		setLevel(level);
	}

	public void setLevel(float level)
	{
		setLevel((int)level);
	}

	public void setLevel(int level)
	{
		if(multi == null)
		{
			multi = GameObject.FindGameObjectWithTag("score_multi").GetComponent<UILabel>();
		}
		multi.text = "x"+level;

		WorldMovement.userLevel = level;
	}

	public void setLevelBonus(float level)
	{
		if(multi == null)
		{
			multi = GameObject.FindGameObjectWithTag("score_multi").GetComponent<UILabel>();
		}
		// Shows the float in green markup while WorldMovement gets the truncated value. Example:
		// 2.5 shows "x2.5" and sets userLevel to 2.
		multi.text ="[72ff96]x"+level;

		WorldMovement.userLevel = (int)level;
	}

	public void AnimateIn()
	{
		int count = 0;
		foreach(HUDElement el in HUDElements)
		{
			// Staggered start: element i waits 1 + 0.1·i seconds, so the third element starts
			// moving after 1.2 s.
			iTween.MoveTo(el.go,iTween.Hash("x",el.origPos.x,"y",el.origPos.y, "time",1, "delay",1+count*0.1f, "islocal",true));
			count++;
		}

		foreach(UITweener el in ElementTweens)
		{
			el.PlayForward();
		}

		NGUITools.SetActive(markerLine, true);
		// iTween calls popNewMarker by name on this object once the scale-in completes, so the
		// method name must stay the same.
		iTween.ScaleTo(markerLine, iTween.Hash("scale",new Vector3(1f,1f,1f),"easetype", "easeOutBack", "time", .3f, "oncompletetarget", this.gameObject, "oncomplete", "popNewMarker"));
	}

	void popNewMarker()
	{
		Markers.popNewMarker();
	}

	/// <summary>
	/// Snaps elements back to their start positions at once, without a tween, and hides the marker
	/// line again.
	/// </summary>
	public void Out()
	{
		int count = 0;
		foreach(HUDElement el in HUDElements)
		{
			el.go.transform.localPosition =startPos[count];
			count++;
		}

		foreach(UITweener el in ElementTweens)
		{
			el.PlayReverse();
		}

		NGUITools.SetActive(markerLine, false);
		markerLine.transform.localScale = Vector3.zero;
	}


	/* Panel Open / Close
	 * ******************
	 */

	public void showPanel_Credits()
	{
		NGUITools.SetActive(Panel_Credits, true);
	}
	public void showPanel_Stats()
	{
		NGUITools.SetActive(Panel_Stats, true);

		endPanelAnimation.Play();
		endPanelLogic.endRunStats();
	}

	public void hidePanel_Stats()
	{
		turnOnCamera();
		NGUITools.SetActive(Panel_Stats,false);
	}

	/// <summary>
	/// Samsung builds hide the ad button. Other builds make it clickable only if no ad was watched
	/// this run and a video is cached.
	/// </summary>
	public void showPanel_Continue()
	{
		if(AdsSystem.Instance.BuildPlatform == AdsSystem.platform.Samsung)
		{
			NGUITools.SetActive(watchAdBtn.gameObject, false);
		}

		AudioSystem.BikeVolume(0.4f);

		Panel_Continue.transform.localScale = Vector3.one;

		GUI_Continue_Timer.fillAmount = 0f;
		GUI_HeartsLeft.text = QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Hearts")+string.Empty;


		GUI_HeartsNeeded.text = string.Empty+ heartsNeeded;

		if(AdsSystem.Instance.BuildPlatform != AdsSystem.platform.Samsung)
		{
			if(QuavaRix.StatsSystem.PlayerStatistics.getValue("Run_WatchedAd") == 0 && AdsSystem.isVideoCached())
			{
				watchAdBtn.collider.enabled = true;
			}else{
				watchAdBtn.collider.enabled = false;
			}
		}


		NGUITools.SetActive(Panel_Continue, true);

		// Started by name so stopContinueTimer can stop it with StopCoroutine(string), which only
		// works on coroutines started by name.
		StartCoroutine("Timer_Continue");
	}

	/// <summary>
	/// Adds 0.01 every 0.04 s, about 100 steps or roughly four seconds, and then hands over to
	/// playContinueAnimation.
	/// </summary>
	private IEnumerator Timer_Continue()
	{
		while(GUI_Continue_Timer.fillAmount < 1f)
		{
			yield return new WaitForSeconds(0.04f);
			GUI_Continue_Timer.fillAmount += 0.01f;
		}
		stopContinueTimer();
		playContinueAnimation();

	}

	/// <summary>
	/// Without a flip animation, the end-of-run steps happen at once: reset the game, hide the
	/// continue panel, show the stats.
	/// </summary>
	public void playContinueAnimation()
	{
		if(ContinueAnimation != null)
		{
			ContinueAnimation["EndPanelFlip"].time = 0.0f;
			ContinueAnimation.Play();
		}else{
			StartScript.resetGame();
			hidePanel_Continue();
			showPanel_Stats();
		}
	}
	public void ContinueFromEndQuestInfo()
	{
		StartScript.resetGame();
		hidePanel_Continue();
		showPanel_Stats();
	}

	public void hidePanel_Continue()
	{
		NGUITools.SetActive(Panel_Continue, false);
	}

	public void stopContinueTimer()
	{
		StopCoroutine("Timer_Continue");
	}

	public void Game_HUD(bool state)
	{
		NGUITools.SetActive(Panel_GameHUD, state);
	}

	public void OpenMenu_GUI()
	{

		Menu_GUI(true);

	}

	/// <summary>
	/// Sets the tween direction and MenuActive together, so the Escape dialog is allowed only while
	/// the menu is shown.
	/// </summary>
	public void Menu_GUI(bool state)
	{
		if(state == false)
		{
			Tween_Menu.PlayReverse();
			MenuActive = 0;
		}else
		{
			Tween_Menu.PlayForward();
			MenuActive = 1;
		}
	}

	public void turnOffCamera()
	{
		GameCamera.enabled = false;
	}

	public void turnOnCamera()
	{
		GameCamera.enabled = true;
	}

	/// <summary>
	/// The game camera stays off while this full-screen panel is open; closeVRChallenges turns it
	/// back on and shows the menu again.
	/// </summary>
	public void openVRChallenges()
	{
		turnOffCamera();

		Menu_GUI(false);
		NGUITools.SetActive(Panel_VRChallenges,true);
	}
	public void closeVRChallenges()
	{
		turnOnCamera();

		Menu_GUI(true);
		NGUITools.SetActive(Panel_VRChallenges,false);
	}


	public void openHeadQuarters()
	{
		turnOffCamera();

		Menu_GUI(false);
		NGUITools.SetActive(Panel_HQ,true);

		// On Samsung the product list is requested only while hasList is false.
		if(AdsSystem.Instance.BuildPlatform == AdsSystem.platform.Samsung
		   && SamsungAppsBillingService.Instance().hasList == false)
		{
			SamsungAppsBillingService.Instance().GetProductList();
		}
	}
	public void closeHeadQuarters()
	{
		turnOnCamera();

		Menu_GUI(true);

		NGUITools.SetActive(Panel_HQ,false);
	}

	/// <summary>
	/// Without a valid Facebook session, the no-connection panel appears instead and no leaderboard
	/// is requested.
	/// </summary>
	public void openFriendsPanel()
	{
		if(FacebookCombo.isSessionValid())
		{
			NGUITools.SetActive(Panel_Friends, true);
			SocialNetworkingSystem.GetLeaderBoard();
		}else{
			NGUITools.SetActive(Panel_NoConnection, true);
		}
	}

	public void closeFriendsPanel()
	{
		NGUITools.SetActive(Panel_Friends, false);
		NGUITools.SetActive(Panel_NoConnection, false);
	}

	public void openPausePopup()
	{

		WorldMovement.timeStopped = 1f;
		// Time is nearly frozen rather than set to zero; closePausePopup puts it back to 1.
		Time.timeScale = 0.0001f;
		NGUITools.SetActive(Panel_Pause, true);
		pausePanelClosed = false;

	}

	public void closePausePopup()
	{

		WorldMovement.timeStopped = 0;
		NGUITools.SetActive(Panel_Pause, false);
		Time.timeScale = 1f;

	}

	public void openPanelOptions()
	{
		NGUITools.SetActive(Panel_Options,true);
	}
	public void closePanelOptions()
	{
		NGUITools.SetActive(Panel_Options,false);
	}

	public void openLeaderboardUI()
	{
		SocialNetworkingSystem.showLeaderBoardUI();
	}

	public void openAchievementsUI()
	{
		SocialNetworkingSystem.showAchievementsUI();
	}


	/// <summary>
	/// Starts a popup chain: the orientation popup after 1.5 s, then closing it brings the info
	/// popup after 1 s, and closing that can start the offer popups.
	/// </summary>
	public void popTheInfoPopup()
	{
		StartCoroutine(popTheOrientation());
	}

	IEnumerator popTheOrientation()
	{
		yield return new WaitForSeconds(1.5f);
		NGUITools.SetActive(Panel_OrientationPop, true);
		iTween.PunchScale(Panel_OrientationPop, new Vector3(0.1f, 0.1f, 0.1f), 1f);
	}

	IEnumerator popTheInfo()
	{
		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(Panel_InfoPop, true);
		iTween.PunchScale(Panel_InfoPop, new Vector3(0.1f, 0.1f, 0.1f), 1f);
	}
	public void closeTheOrientationPopup()
	{
		NGUITools.SetActive(Panel_OrientationPop, false);
		StartCoroutine(popTheInfo());
	}

	public void closeTheInfoPopup()
	{
		NGUITools.SetActive(Panel_InfoPop, false);

		// Offers are redeemed only on GooglePlay and Amazon builds.
		if(AdsSystem.Instance.BuildPlatform == AdsSystem.platform.GooglePlay || AdsSystem.Instance.BuildPlatform == AdsSystem.platform.Amazon)
		{
			if(AdsSystem.Instance.Offers.Count > 0)
				PopOfferUnlock();
		}
	}

	/// <summary>
	/// Closing one offer popup redeems and shows the next, so offers appear one at a time until the
	/// list is empty.
	/// </summary>
	public void CloseOfferPopup()
	{
		NGUITools.SetActive(Panel_InfoOffersPopup, false);
		PopOfferUnlock();
	}

	/// <summary>
	/// Takes the last offer and redeems it with its first two strings. The offer is removed before
	/// the popup shows, so it can't be redeemed twice.
	/// </summary>
	public void PopOfferUnlock()
	{
		if(AdsSystem.Instance.Offers.Count > 0)
		{
			string[] offer = AdsSystem.Instance.Offers[AdsSystem.Instance.Offers.Count -1];

			string[] outcome = Transactions.RedeemOffer(offer[0], offer[1]);

			AdsSystem.Instance.Offers.RemoveAt(AdsSystem.Instance.Offers.Count -1);

			NGUITools.SetActive(Panel_InfoOffersPopup, true);

			if(outcome[0] == "Coins")
			{
				OfferText.text = "As an [de3723]appgratis[-] user, you have earned "+outcome[2]+" free "+outcome[0]+"!";
			}else{

				// Every sprite id except "b8" is uppercased and prefixed; for example "b3" gives
				// "BikeB3".
				if(outcome[1] != "b8")
				{
					OfferImage.spriteName = "Bike"+outcome[1].ToUpper();
				}else{
					OfferImage.spriteName = outcome[1];
				}
				OfferText.text = "As an [de3723]appgratis[-] user, you have earned a free "+outcome[0]+"!";
			}

			iTween.PunchScale(Panel_InfoOffersPopup, new Vector3(0.1f, 0.1f, 0.1f), 1f);
		}
	}

	public void loadVR1()
	{

		Application.LoadLevel("vr1");
	}

	public void resetRockets(int RocketsSum)
	{
		rocketJumpsCount.text = RocketsSum.ToString();
	}

	public void addGhostings()
	{
		ghostingCount.text = string.Empty+QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Ghostings");
	}

	/// <summary>
	/// Handler for GhostDoubleTaped: takes one from User_Ghostings and shows the new count.
	/// </summary>
	private void doubleTapGhosting()
	{
		QuavaRix.StatsSystem.PlayerStatistics.updateValue("User_Ghostings",true,-1f,true);
		ghostingCount.text = QuavaRix.StatsSystem.PlayerStatistics.getValue("User_Ghostings")+string.Empty;
	}

	public void openCloseCounters()
	{
		print("Pressed");
		if(openCounter)
		{
			// Open state: the panel slides to y -60 and the arrow turns to -90; the other branch
			// moves them back to 13 and 90.
			iTween.MoveTo(counterPanel,iTween.Hash("y",-60,"time",0.5f,"easetype", "spring", "islocal",true));
			iTween.RotateTo(counterPanelArrow,iTween.Hash("z",-90,"time",1f,"isLocal",true));
		}else{
			iTween.MoveTo(counterPanel,iTween.Hash("y",13,"time",0.5f,"easetype", "spring", "islocal",true));
			iTween.RotateTo(counterPanelArrow,iTween.Hash("z",90,"time",1f,"isLocal",true));
		}

		openCounter = !openCounter;
	}

	public void openGhostBonuses()
	{
		NGUITools.SetActive(ghostBonus1,true);
		NGUITools.SetActive(ghostBonus2,true);
	}

	public void closeGhostBonuses()
	{

		NGUITools.SetActive(ghostBonus1,false);
		NGUITools.SetActive(ghostBonus2,false);
	}

	public void openUpgrades()
	{
		StartCoroutine(openUpgs());
	}

	/// <summary>
	/// Waits 0.01 s before each step, so the section tab is selected and clicked first and the
	/// sub-tab after it, in a later frame.
	/// </summary>
	private IEnumerator openUpgs()
	{
		yield return new WaitForSeconds(0.01f);
		upgradesTabToggle.value = true;
		EventDelegate.Execute(upgradesTabSelection.onClick);
		yield return new WaitForSeconds(0.01f);
		upgradesSecToggle.value = true;
		EventDelegate.Execute(upgradesSecTabSelection.onClick);
	}

	public void openStore()
	{
		StartCoroutine(openSTR());
	}

	/// <summary>
	/// The first tab switch runs at once when the coroutine starts; only the characters tab waits
	/// 0.01 s.
	/// </summary>
	private IEnumerator openSTR()
	{
		backToggle.value = true;
		EventDelegate.Execute(backTabSelection.onClick);
		yield return new WaitForSeconds(0.01f);
		charactersToggle.value = true;
		EventDelegate.Execute(charactersTabSelection.onClick);
	}
	/// <summary>
	/// Pairs a HUD object with the layout position it slides back to in AnimateIn.
	/// </summary>
	private class HUDElement
	{
		public GameObject go;
		public Vector3 origPos;

		public HUDElement( GameObject go, Vector3 pos)
		{
			this.go = go;
			origPos = pos;
		}
	}
}
