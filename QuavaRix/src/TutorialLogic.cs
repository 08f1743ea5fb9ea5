/*
 * Runs one tutorial or challenge scene. Awake hides the street props, and Start resets run
 * statistics and labels, pops the props back in, then runs a countdown that a tap can skip. At
 * zero the character appears and movement starts. The run ends when the counted stat reaches its
 * target, on a crash, or on the tutEnded event. Each ending writes a progress value under the
 * scene name (1 after a first failed attempt, 2 once finished) and opens the end panel, whose
 * buttons call Return, Reload or loadNext.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuavaRix.StatsSystem;

public class TutorialLogic : MonoBehaviour 
{

	public enum tutorialType
	{
		tutorial,
		challenge,
	}

	#region UI CONTROL
	
	public tutorialType TutorialType;
	
	public UILabel counter_label;
	public UILabel counterInfo;
	public string statCounting;
	public float statTarget;
	
	public UILabel infoLabel;
	public TweenAlpha infoTween;
	public TweenAlpha infoBGTween;
	/// <summary>
	/// Countdown seconds: startTimer decrements it after each ring fill, and a tap forces it to 0
	/// to skip straight to the start.
	/// </summary>
	private int _count = 3;

	/// <summary>
	/// Scene name, used as the localization key for the instruction text.
	/// </summary>
	private string locInfo;
	
	public UILabel timer;
	public TweenAlpha timerTween;

	public UISprite timerRing;
	public UISprite timerRing_big;
	public UISprite timerRing_small;
	
	public GameObject challengeEndPanel;

	public CurvedControls _curvedControl;

	/// <summary>
	/// Set as soon as the countdown reaches zero, so Start can tell that a tap during its 3-second
	/// wait already launched the run.
	/// </summary>
	public bool tutorialIsActive = false;

	public GameObject character;
	
	public Animation characterAnimations;
	
	public GameObject nextLocked;

	/// <summary>
	/// Subscriptions pair with OnDisable so the static events drop this instance when it is
	/// disabled or destroyed.
	/// </summary>
	void OnEnable(){
		triggerStat.OnTriggered += triggeredStat;
		ghostControler.UserHasCrashed += UserCrashed;
		tutorialEnd.tutEnded += ghostSlidesBike;
		EasyTouch.On_SimpleTap += HandleOnTap;

	}

	void OnDisable(){
		triggerStat.OnTriggered -= triggeredStat;
		ghostControler.UserHasCrashed -= UserCrashed;
		tutorialEnd.tutEnded -= ghostSlidesBike;
		EasyTouch.On_SimpleTap -= HandleOnTap;
	}

	/// <summary>
	/// Every simple tap goes to the skip logic; the fixed arguments are not read there.
	/// </summary>
	void HandleOnTap(Gesture gesture){
		HandleFingerGesturesOnTap(1, new Vector2(0, 0), 1);
	}

	void triggeredStat(string _stat) {
		if (_stat == statCounting) {
			// Shows progress as current/target, e.g. 3/5, with a punch and a sound, only for the
			// stat this scene counts.
			counter_label.text = PlayerStatistics.getValue(_stat)+"/"+statTarget;
			iTween.PunchScale(counter_label.gameObject, new Vector3(.3f,.3f,.3f),1);
			AudioSystem.PlaySound("positive", false);
		}

		// Fires only for the counted stat on exact equality with statTarget, so the end sequence
		// starts once; if the stat skips past the target it never starts.
		if (_stat == statCounting && PlayerStatistics.getValue(statCounting) == statTarget) {

			// Jumper hits get one extra second, so the end panel opens about 2.6 s after the
			// target instead of 1.6 s.
			if(statCounting=="Run_JumperHits"){
				StartCoroutine(waitFor(1));
			}else{
				StartCoroutine(stopTest());
			}
		}
	}

	IEnumerator waitFor(float timeToWait){
		yield return new WaitForSeconds(timeToWait);
		StartCoroutine(stopTest());
	}

	IEnumerator stopTest(){
		yield return new WaitForSeconds(.4f);
		characterAnimations.CrossFade("EndRun");
		AudioSystem.PlaySound("endrun", false);

		TutorialMovement.SetMove = false;

		// Coins from the scene's Reward stat are paid only while progress is below 2, i.e. on the
		// first completion; replays pay nothing.
		if (PlayerStatistics.getValue(Application.loadedLevelName)<2) {
			int coinAward = (int)PlayerStatistics.getValue(Application.loadedLevelName+"Reward");
			NotificationSystem.addSplash(coinAward + " " + Localization.Get("Coins"), 0, "+"+coinAward+" "+Localization.Get("Coins"), "coin");
			PlayerStatistics.updateValue("User_Coins", coinAward, true);
		}

		// Marks the scene completed and saves at once, before the camera moves in.
		PlayerStatistics.updateValue(Application.loadedLevelName, 2, false);
		PlayerStatistics.SerializeStatistics();
		yield return new WaitForSeconds(.4f);

		// Pulls the camera in close for the finish; the end panel opens 0.8 s later.
		SmoothCameraAdvanced.Damping = 2;
		SmoothCameraAdvanced.Height = new LimitedFloat(1,0,4);
		SmoothCameraAdvanced.Distance = new LimitedFloat(1,0,4);

		yield return new WaitForSeconds(.8f);
		print("Now");

		openEndPanel();
	}

	void UserCrashed(){
		// Records a failure only when there is no progress yet, so a completed scene (2) is never
		// lowered to 1.
		if (PlayerStatistics.getValue(Application.loadedLevelName)==0) {
			PlayerStatistics.updateValue(Application.loadedLevelName, 1, false);
		}
		// The end panel animates in after a 1-second delay.
		openEndPanel(1);
	}

	void Awake(){
		hideStreetObjects();
	}

	IEnumerator Start(){
		locInfo = Application.loadedLevelName;
		_curvedControl.resetCurve (0, 0, 0);
		ghostControler.death = 0;
		// Runs before the first yield, so labels and rings are hidden from the first frame.
		resetTutorial();
		yield return new WaitForSeconds (1);
		popStreetObjects();
		yield return new WaitForSeconds (2);
		// Skips starting the countdown if a tap already started the run during the 3-second wait.
		if (!tutorialIsActive) {
			StartCoroutine("startTimer");
		}
	}

	void resetTutorial(){
		PlayerStatistics.resetRunStatistics();
		tutorialIsActive = false;
		counter_label.alpha = 0;
		counterInfo.alpha = 0;
		timer.alpha = 0;
		timerRing.alpha = 0;
		timerRing_small.alpha = 0;
		timerRing_big.alpha = 0;
		NGUITools.SetActive(character,false);
		counter_label.text  = PlayerStatistics.getValue(statCounting)+"/"+statTarget;
		// The scene's localized text gets statTarget filled into its format slot.
		string _info = string.Format(Localization.Get(locInfo), statTarget);
		infoLabel.text = (TutorialType==tutorialType.tutorial?Localization.Get("typetutorial"):Localization.Get("typechallenge"))+"\n"+_info;
		// The caption is the text after the colon, skipping the colon and one space: "Goal: Hit 5
		// ramps" becomes "hit 5 ramps". With no colon, IndexOf gives -1 and only the first
		// character is dropped.
		string _counterString = _info.Substring(_info.IndexOf(":")+2).ToLower();
		counterInfo.text = _counterString;
	}

	/// <summary>
	/// Each pass fills the three rings by 0.02 per wait step, 50 steps to full, then decrements
	/// _count and restarts itself by name; with the default 3 that shows 3, 2, 1 and then the start
	/// branch at 0.
	/// </summary>
	IEnumerator startTimer(){
		timerTween.PlayForward();
		timerRing.alpha = 1;
		timerRing_small.alpha = 1;
		timerRing_big.alpha = 1;
		timerRing.fillAmount = 0;
		timerRing_big.fillAmount = 0;
		timerRing_small.fillAmount = 0;
		timer.text = _count+"";
		// At zero the character is shown, the run starts and the overlays fade out.
		if (_count==0) {
			NGUITools.SetActive(character,true);
			tutorialIsActive = true;
			timer.text = string.Empty;
			startTest();
			timerTween.PlayReverse();
			infoTween.PlayReverse();
			infoBGTween.PlayReverse();
			AudioSystem.PlaySound("buzzer", false);
			StopCoroutine("StartTimer");
			BedbugCamCtrl.Defaults();
		}else{
			timer.text = _count+"";
			while (timerRing.fillAmount<1) {
				yield return new WaitForSeconds(.01f);
				timerRing.fillAmount+=.02f;
				timerRing_big.fillAmount+=.02f;
				timerRing_small.fillAmount+=.02f;
			}
			timerTween.PlayReverse();
			AudioSystem.PlaySound("blip", false);
			_count--;
			StartCoroutine("startTimer");
		}
	}

	void HandleFingerGesturesOnTap(int fingerIndex, Vector2 fingerPos, float tapCount)
	{
		// Acts only during the countdown; once started, _count stays 0 and taps are ignored. The
		// running timer is stopped by name first so two countdowns never fill the rings at once.
		if (_count>0) {
			StopCoroutine("startTimer");
			infoTween.PlayReverse();
			infoBGTween.PlayReverse();
			_count = 0;
			StartCoroutine("startTimer");
		}
	}

	void openEndPanel(float inSec = 0){
		// The lock over Next stays visible unless this scene's progress is above 1.
		if (checkNextLevel()) {
			NGUITools.SetActive(nextLocked,false);
		}else{
			NGUITools.SetActive(nextLocked,true);
		}
		// Scales the panel's x to 1 with an elastic ease over 1.2 s, after a delay of inSec.
		iTween.ScaleTo(challengeEndPanel,iTween.Hash ("x",1,"easetype",iTween.EaseType.easeOutElastic,"time",1.2f,"delay",inSec));
	}

	bool checkNextLevel(){
		if (PlayerStatistics.getValue(Application.loadedLevelName)>1) {
			return true;
		}else{
			return false;				
		}
	}
	
	void hideStreetObjects(){
		// Every direct child of StreetObjects is scaled to zero with no duration, so props stay
		// hidden until popStreetObjects.
		Transform _root = GameObject.Find("StreetObjects").transform;
		if (_root)
		{
			foreach (Transform child in _root)
			{
				iTween.ScaleTo(child.gameObject,iTween.Hash(
					"scale",new Vector3(0,0,0),
					"time",0f,
					"easetype","easeinback"));
			}
		}
	}
	
	void popStreetObjects(){
		// Children pop back to full size one after another, each 0.05 s after the previous; the
		// fourth starts at 0.15 s.
		float _del = 0f;
		Transform _root = GameObject.Find("StreetObjects").transform;
		foreach (Transform child in _root)
		{
			iTween.ScaleTo(child.gameObject,iTween.Hash(
				"scale",new Vector3(1,1,1),
				"time",0.4f,
				"easetype","easeoutback",
				"delay",_del));
			_del+=.05f;
		}
	}

	void startTest(){
		#region UI INIT
		timerRing.alpha = 0;
		timerRing_small.alpha = 0;
		timerRing_big.alpha = 0;
		counter_label.alpha = 1;
		counterInfo.alpha = 1;
		#endregion

		// Lets tutorial movement run; stopTest and ghostSlidesBike set it back to false.
		TutorialMovement.SetMove = true;

		GoogleAnalytics.LogScreen("Start_VR_Challenge");
		StartCoroutine(startCamera());
	}

	/// <summary>
	/// Turns on the follow camera 0.2 s after the run starts.
	/// </summary>
	IEnumerator startCamera(){
		yield return new WaitForSeconds(.2f);
		SmoothCameraAdvanced.Instance.enabled = true;
	}

	public void Return(){
		AudioSystem.PlaySound("buttonclick", false);
		StartCoroutine(endTutorial());
	}

	public IEnumerator endTutorial(){
		// The one-second wait lets the click sound play before the scene changes.
		yield return new WaitForSeconds(1);
		Application.LoadLevel("mainscene");
	}

	public void Reload(){
		AudioSystem.PlaySound("buttonclick", false);
		StartCoroutine(reloadTutorial());
	}

	public IEnumerator reloadTutorial(){
		yield return new WaitForSeconds(1);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void loadNext(){
		AudioSystem.PlaySound("buttonclick", false);
		StartCoroutine(nextVr());
	}

	public IEnumerator nextVr(){
		yield return new WaitForSeconds(.1f);
		print(Application.loadedLevel+1);
		// Loads the next scene by build index, so build order decides what comes next.
		Application.LoadLevel(Application.loadedLevel+1);
	}

	/// <summary>
	/// Ending raised by tutEnded: marks the scene finished and opens the panel right away, with no
	/// coin award or save here; the camera moves in 1.4 s later.
	/// </summary>
	void ghostSlidesBike(){

		characterAnimations.CrossFade("EndRun");
		AudioSystem.PlaySound("endrun", false);
		TutorialMovement.SetMove = false;
		StartCoroutine(closeIn());

		PlayerStatistics.updateValue(Application.loadedLevelName, 2, false);
		openEndPanel();
	}

	IEnumerator closeIn(){
		yield return new WaitForSeconds (1.4f);
		SmoothCameraAdvanced.Height = new LimitedFloat(1,0,4);
		SmoothCameraAdvanced.Distance = new LimitedFloat(1,0,4);
	}


	#endregion UI CONTROL
}
