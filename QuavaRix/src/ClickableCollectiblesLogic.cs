/*
 * Handles the player's pickups, which ghostControler raises as static events, by updating
 * PlayerStatistics counters, showing tutorials and starting timed power-ups. Each timed power-up
 * (double score, magnet, armor, nitro, airplane, headstart, ghost) fills a radial UISprite from
 * its upgrade level and starts a named coroutine that drains it, then undoes the effect and
 * shrinks the timer, whose tween completion calls hideTimer. Visible timers share the Timers list,
 * which sets their vertical stacking. Picking up an active power-up again stops its coroutine by
 * name and restarts it with a refilled timer. A separate list tracks pooled on-screen collectible
 * buttons per type.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using QuavaRix.StatsSystem;

/// <summary>
/// Needs an ArmorScript on the same GameObject, because the armor power-up reaches it through
/// transform.GetComponent.
/// </summary>
public class ClickableCollectiblesLogic : MonoBehaviour {

    public HUDControl HUD;
    public characterSelection CharactersManipulation;
    public ghostControler Player;

    /// <summary>
    /// Copy of Player.specialBike taken at each pickup; the timer coroutines read it to choose a
    /// green sprite and a slower drain for matching values (3 ghost, 6 magnet and double score, 5
    /// armor, 7 airplane).
    /// </summary>
    int specialBike;
    public MeshRenderer ghostVehicle;
    public GameObject plane;

    public GasLogic GasLogic;

    public Transform Spawner;
    public Transform CollectibleButtonsHolder;
    public Transform POOL_CollectiblesBtn;
    public GameObject Button_GasTank;
    public GameObject Button_Ghost;

    public GameObject magnetOnBike;

    /// <summary>
    /// Timers currently on screen, in stacking order: entry i has its parent at local y = i * -110,
    /// so the third visible timer sits at -220.
    /// </summary>
    private List<UISprite> Timers = new List<UISprite>();

    //CollectibleExtras
    public GameObject startSmoke;

    public GameObject x2Object;
    public UISprite x2Timer;
    public UISprite MagnetTimer;
    public UISprite ArmorTimer;
    public UISprite GhostTimer;
    public UISprite NitroTimer;
    public UISprite AirplaneTimer;
    public UISprite HeadstartTimer;

    public UILabel ghostCount;

    public AudioSource ghostBikeAudioSource;

    /// <summary>
    /// Maps a collectible type string to its single button GameObject, so a type can have at most
    /// one button on screen.
    /// </summary>
    private Dictionary<string, GameObject> CollectiblesGO;
    public TweenFOV FOVTween;

    /// <summary>
    /// Bookkeeping for one on-screen collectible button: its type, stack count and the pooled
    /// GameObject showing it.
    /// </summary>
    public class CollectibleButton
    {
        /// <summary>
        /// Position in CollectiblesList at the time the button was inserted.
        /// </summary>
        public int index;
        public string type;
        public int quantity;

        public GameObject buttonGO;
        public UILabel quantityText;
        /// <summary>
        /// Starts at quantity 1; buttonGO and quantityText stay null until AnimateInNew assigns
        /// them.
        /// </summary>
        public CollectibleButton(string type)
        {
            this.type = type;
            quantity = 1;
        }
        /// <summary>
        /// Needs quantityText assigned, so it may only run after AnimateInNew; two pickups of the
        /// same type show "x2".
        /// </summary>
        public void Add()
        {
            quantity++;
            quantityText.text = "x" + quantity;
        }
        public void Remove()
        {
            quantity--;
            quantityText.text = "x" + quantity;
        }
    }



    /// <summary>
    /// Buttons currently moved out of the pool into CollectibleButtonsHolder, in insertion order.
    /// </summary>
    private List<CollectibleButton> CollectiblesList;
    /// <summary>
    /// Street, collectible and coin containers shrunk by openNitroCoins; closeNitro scales their
    /// children back and clears the list.
    /// </summary>
    private List<Transform> ActiveBlocks = new List<Transform>();
    /// <summary>
    /// NitroCoins children activated by openNitroCoins and deactivated and reset by closeNitro.
    /// </summary>
    private List<GameObject> ActiveCoins = new List<GameObject>();

    private List<GameObject> GameObjectCache = new List<GameObject>();
    private List<Renderer> RendererCache = new List<Renderer>();
    
	/// <summary>
	/// Builds the type-to-button map; only "Ghosting" and "GasTank" have keys, so UpdateListWith
	/// with any other type throws KeyNotFoundException in AnimateInNew.
	/// </summary>
	private void Start() {
        if (HUD == null) HUD = FindObjectOfType<HUDControl>();
        CollectiblesList = new List<CollectibleButton>();
        CollectiblesGO = new Dictionary<string, GameObject>();
        CollectiblesGO["Ghosting"] = Button_Ghost;
        CollectiblesGO["GasTank"] = Button_GasTank;
	}

    /// <summary>
    /// Subscriptions to ghostControler's static events are paired with removals in OnDisable, so a
    /// disabled or destroyed instance no longer receives pickups.
    /// </summary>
    private void OnEnable()
    {
        ghostControler.GhostHitCollectibleButton += UpdateListWith;
        ghostControler.GhostHitCollectibleString += otherCollectibleHit;
        ghostControler.GhostHitCollectible += collectibleHit;
        ghostControler.GhostDoubleTaped += doublTapGhosting;
    }

    private void OnDisable()
    {
        ghostControler.GhostHitCollectibleButton -= UpdateListWith;
        ghostControler.GhostHitCollectible -= collectibleHit;
        ghostControler.GhostHitCollectibleString -= otherCollectibleHit;
        ghostControler.GhostDoubleTaped -= doublTapGhosting;
    }

	/// <summary>
	/// Returns every listed button to the pool at the origin and forgets them, so the stacked
	/// quantities are lost and the next pickup of any type starts a fresh button at x1.
	/// </summary>
	public void emptyCollectiblesList()
	{
		for (int i = 0; i < CollectiblesList.Count; i++) 
		{
				CollectiblesList[i].buttonGO.transform.parent = POOL_CollectiblesBtn;
				CollectiblesList[i].buttonGO.transform.localPosition = Vector3.zero;
			}
	
        CollectiblesList.Clear();
    }
	
	/// <summary>
	/// Increments the existing button of this type and punches its scale, or, if none exists,
	/// creates a button with quantity 1 and animates it in.
	/// </summary>
	void UpdateListWith (string type) 
	{
		string updateType="insert";
		for (int i = 0; i < CollectiblesList.Count; i++) 
		{
			if(type==CollectiblesList[i].type)
			{
				CollectiblesList[i].Add();
				updateType="update";
				AnimateNewQuantity(CollectiblesList[i]) ;
			}			
		}
		switch(updateType)
		{
		case "insert":
			CollectibleButton item = new CollectibleButton(type);
			AnimateInNew(item);
			break;
		default:
			break;
		}
	}	

	/// <summary>
	/// Takes the pooled button for this type, parents it under the holder, wires its message
	/// component to call handleCallbacks here with this CollectibleButton, then grows it in.
	/// </summary>
	void AnimateInNew(CollectibleButton newButton)
	{	
		GameObject newBtn = CollectiblesGO[newButton.type];
		newBtn.transform.parent = CollectibleButtonsHolder;
		newBtn.transform.localPosition = Vector3.zero ;
		newButton.buttonGO = newBtn;
		newButton.quantityText = newBtn.GetComponentInChildren<UILabel>();
		newButton.quantityText.text = "x1";

		CollectibleButtoneMessage buttonMsg = newBtn.GetComponent<CollectibleButtoneMessage>();
		buttonMsg.target = gameObject;
		buttonMsg.reference = newButton;
		buttonMsg.functionName = "handleCallbacks";

		// Starting near zero scale lets the ScaleTo tweens below grow the button to full size.
		newBtn.transform.localScale = new Vector3( 0.001f, 0.001f , 1);
		// With buttons already shown, each is pushed up by 0.3 local units and the new one grows
		// after a 0.2 s delay so it appears in the space they leave.
		if( CollectiblesList.Count == 0 )
		{
			iTween.ScaleTo( newBtn, iTween.Hash("x" , 1 , "y" , 1 , "time" , 0.5f , "easetype" , "easeOutBack"));
		}
		else
		{
			for(int i = 0 ; i < CollectiblesList.Count ; i++ )
			{
				iTween.MoveBy(CollectiblesList[i].buttonGO , iTween.Hash("y" , 0.3f, "time" , 0.5f , "easetype" , "easeOutBack", "isLocal", true));
			}
			iTween.ScaleTo(newBtn , iTween.Hash("x" , 1 , "y" , 1 , "time" , 0.5f , "delay" , 0.2f, "easetype" , "easeOutBack"));
		}
		// Adding after the animations keeps the loop above from moving the new button with the
		// others.
		CollectiblesList.Add(newButton);
		newButton.index = CollectiblesList.Count - 1;
	}

    void AnimateNewQuantity(CollectibleButton oldButton)
    {
        iTween.PunchScale(oldButton.buttonGO , iTween.Hash("x" , 0.8f , "y" , 0.8f , "time" , 1.2f , "easetype" , "easeOutBack" ));
    }

    /// <summary>
    /// Returns the button to the pool and slides the rest into a column ending at y 0.
    /// </summary>
    void AnimateOut(CollectibleButton buttonToBeRemoved)
    {
        CollectiblesList.Remove(buttonToBeRemoved);
        buttonToBeRemoved.buttonGO.transform.parent = POOL_CollectiblesBtn;
        buttonToBeRemoved.buttonGO.transform.localPosition = Vector3.zero;

        // Target y is (Count - i - 1) * 122: with three buttons left, indices 2, 1 and 0 go to 0,
        // 122 and 244.
        for (int i = CollectiblesList.Count - 1; i > -1; i--)
        {
            iTween.MoveTo(CollectiblesList[i].buttonGO, iTween.Hash("y", (CollectiblesList.Count - i - 1) * 122, "time", 0.5f, "easetype", "easeOutBack", "isLocal", true));
        }
    }

	/// <summary>
	/// Named by AnimateInNew as the functionName on each button's CollectibleButtoneMessage, with
	/// that button's CollectibleButton as the reference.
	/// </summary>
	public void handleCallbacks(CollectibleButton clickedButton)
	{
	}

    /// <summary>
    /// Starts ghosting on double tap, either placing the ghost timer at the bottom of the stack or,
    /// if it is already shown, stopping its running countdown so it restarts from full.
    /// </summary>
    void doublTapGhosting()
    {
        PlayerStatistics.updateValue("Run_Chostings", 1f, true);
        // StopCoroutine with a string only stops coroutines started with the same string, which is
        // why every timer coroutine here is started by name.
        if (!Timers.Contains(GhostTimer))
        {
            // Places the new timer below the ones already shown; with two timers visible it goes
            // to y -220.
            GhostTimer.transform.parent.localPosition = new Vector3(0, Timers.Count * (-110), 0);
            Timers.Add(GhostTimer);
        }
        else { StopCoroutine("startTimedGhostTimer"); }
        
        CharactersManipulation.GoGhost();
        if (FOVTween != null) FOVTween.PlayReverse();
		// Cached before the coroutine starts, since startTimedGhostTimer reads it to pick its
		// sprite and tick interval.
		specialBike = Player.specialBike;			
		
		float upgradeLevel = PlayerStatistics.getValue("Collectible_Ghosting_Level");
		// Fill is 0.5 at upgrade level 0 and rises by about 1/12 per level, reaching about 1.0 at
		// level 6; the same formula is used by every timed power-up.
		GhostTimer.fillAmount = 0.5f + upgradeLevel * 0.0833333333f;
        GhostTimer.transform.parent.gameObject.SetActive(true);
        iTween.PunchScale(GhostTimer.transform.parent.gameObject,iTween.Hash("x",1,"y",1,"time",1));
        // At 0.002 per 0.05 s the ghost fill drains 0.04 per second, so level 0 lasts about 12.5
        // s, or about 25 s when specialBike is 3.
        StartCoroutine("startTimedGhostTimer");
    }

    /// <summary>
    /// Handles a pickup by the touched object's name; the object must have a parent with a child
    /// named "Light", since Find returning null makes the .gameObject access throw.
    /// </summary>
    void collectibleHit(GameObject go)
    {
		specialBike = Player.specialBike;
        PlayerStatistics.updateValue("Total_CollectiblesCollected", 1, true);
        PlayerStatistics.updateValue("Run_CollectiblesCollected", 1, true);
		
		go.transform.parent.transform.Find ("Light").gameObject.SetActive(false);
		
        switch (go.name)
        {
            case "x2Collect":
                PlayerStatistics.updateValue("Run_PickDouble", 1, true);
                PlayerStatistics.updateValue("Total_PickDouble", 1, true);
                TutorialSystem.showTutorial(TutorialSystem.TutorialID.multiplier);

                // Same stacking and restart pattern as the ghost timer; repeated pickups refill
                // the timer instead of adding a second one.
                if (!Timers.Contains(x2Timer))
                {
                    x2Timer.transform.parent.localPosition = new Vector3(0, Timers.Count * (-110), 0);
                    Timers.Add(x2Timer);
                }
                else { StopCoroutine("startTimedx2"); }

                float upgradeLevel = PlayerStatistics.getValue("Collectible_Double_Score_Level");
                x2Timer.fillAmount = 0.5f + upgradeLevel * 0.0833333333f;
                x2Timer.transform.parent.gameObject.SetActive(true);
                NGUITools.SetActive(x2Object, true);
                iTween.PunchScale(x2Timer.transform.parent.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1));

                // Shows a doubled level value as the bonus while the timer runs; startTimedx2 puts
                // back the plain User_Level.
                HUD.setLevelBonus(PlayerStatistics.getValue("User_Level") * 2);

                StartCoroutine("startTimedx2");
                break;

            case "Magnet":
                PlayerStatistics.updateValue("Total_PickMagnet", 1, true);
                PlayerStatistics.updateValue("Run_PickMagnet", 1, true);
                TutorialSystem.showTutorial(TutorialSystem.TutorialID.magnet);

                if (!Timers.Contains(MagnetTimer))
                {
                    MagnetTimer.transform.parent.localPosition = new Vector3(0, Timers.Count * (-110), 0);
                    Timers.Add(MagnetTimer);
                }
                else { StopCoroutine("startTimedMagnet"); }

                upgradeLevel = PlayerStatistics.getValue("Collectible_Magnet_Level");
                NGUITools.SetActive(magnetOnBike, true);

                
                MagnetTimer.fillAmount = 0.5f + upgradeLevel * 0.0833333333f;

                // Widened magnet range for the duration; startTimedMagnet sets it back to 1.5.
                GameCoreLogic.magnetRange = 5.5f;
                
                MagnetTimer.transform.parent.gameObject.SetActive(true);
                iTween.PunchScale(MagnetTimer.transform.parent.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1));

                StartCoroutine("startTimedMagnet");

                break;

            case "Armor":
                PlayerStatistics.updateValue("Total_PickArmors", 1, true);
                PlayerStatistics.updateValue("Run_PickArmor", 1, true);
                TutorialSystem.showTutorial(TutorialSystem.TutorialID.armor);

                if (!Timers.Contains(ArmorTimer))
                {
                    ArmorTimer.transform.parent.localPosition = new Vector3(0, Timers.Count * (-110), 0);
                    Timers.Add(ArmorTimer);
                }
                else { StopCoroutine("startTimedArmor"); }

                upgradeLevel = PlayerStatistics.getValue("Collectible_Armor_Level");

                ArmorTimer.fillAmount = 0.5f + upgradeLevel * 0.0833333333f;
                
                ArmorTimer.transform.parent.gameObject.SetActive(true);
                iTween.PunchScale(ArmorTimer.transform.parent.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1));

                // Armor is switched on here and switched off by armorLost when startTimedArmor
                // finishes.
                transform.GetComponent<ArmorScript>().armorPressed();

                StartCoroutine("startTimedArmor");
                break;
            case "Rocket":
                TutorialSystem.showTutorial(TutorialSystem.TutorialID.rockets);
                // Rockets, eggs, head starts, gas cans and ghostings are instant: they only add to
                // counts and start no timer.
                Player.addRockets(5);
                PlayerStatistics.updateValue("Total_PickRockets", 1, true);
                PlayerStatistics.updateValue("Run_PickRockets", 1, true);
                break;

			case "EggCollect":
				TutorialSystem.showTutorial(TutorialSystem.TutorialID.egg);
                PlayerStatistics.updateValue("Total_PickEgg", 1, true);
                PlayerStatistics.updateValue("User_Eggs", 1, true);
				break;
			
			case "HeadStart":
				TutorialSystem.showTutorial(TutorialSystem.TutorialID.headstart);
				PlayerStatistics.updateValue("Total_HeadStarts",1, true);
                PlayerStatistics.updateValue("User_Headstarts",1, true);
				break;
			
			case "GasTank":
                PlayerStatistics.updateValue("Total_PickGas",1, true);
                PlayerStatistics.updateValue("User_GasCans",1, true );
				break;
			
			// The label is refreshed from the stored total after the increment, so it shows the
			// new count.
			case "Ghost":
                PlayerStatistics.updateValue("Total_Ghostings",1, true);
                PlayerStatistics.updateValue("User_Ghostings", 1, true);
                TutorialSystem.showTutorial(TutorialSystem.TutorialID.ghosting);
                ghostCount.text = PlayerStatistics.getValue("User_Ghostings")+"";
				break;
							
            case "Nitro":
				// Checked before is_nitroing is set below, so the tutorial only shows when a nitro
				// is already running at pickup time.
				if(Player.is_nitroing==1)
				{
					TutorialSystem.showTutorial(TutorialSystem.TutorialID.nitro);
				}

                PlayerStatistics.updateValue("Total_PickNitros", 1, true);
                PlayerStatistics.updateValue("Run_PickNitro", 1, true);
                // openNitroCoins runs only when the nitro timer is not already shown, so a refill
                // during nitro does not shrink the level or restart the FOV tween again.
                if (!Timers.Contains(NitroTimer))
                {
                    NitroTimer.transform.parent.localPosition = new Vector3(0, Timers.Count * (-110), 0);
                    Timers.Add(NitroTimer);
                    openNitroCoins();
                }
                else { StopCoroutine("startTimedNitro"); }

				// The current speed is saved before nitro forces the speed to 30, only when no nitro,
				// ghost or airplane has a saved speed still to restore. startTimedNitro restores it.
				if(Player.is_nitroing == 0 && Player.is_Ghost == 0 && Player.is_Airplane == 0) Player.tempSpeed=WorldMovement.Speed;
				// Forced on every nitro pickup, including refills; startTimedNitro puts back
				// Player.tempSpeed when the timer runs out.
				WorldMovement.Speed=30;
				
				upgradeLevel = PlayerStatistics.getValue("Collectible_Nitro_Level");
				
				NitroTimer.fillAmount = 0.5f + upgradeLevel * 0.0833333333f;
				NitroTimer.transform.parent.gameObject.SetActive(true);
				iTween.PunchScale(NitroTimer.transform.parent.gameObject,iTween.Hash("x",1,"y",1,"time",1));
	
				AudioSystem.playNitro();
				
				Player.is_nitroing = 1;
				Player.nitroSmoke.enableEmission =true;
		
                StartCoroutine("startTimedNitro");

                break;

            case "Airplane":
				// As with nitro, openAirCoins only runs on the first pickup, not on a refill.
				if (!Timers.Contains(AirplaneTimer))
				{
					AirplaneTimer.transform.parent.localPosition = new Vector3(0, Timers.Count * (-110), 0);
					Timers.Add(AirplaneTimer);
					openAirCoins();
				}
				else { StopCoroutine("startTimedAirplane"); }
				
				// The speed unGhost restores when the flight ends is saved as nitro saves it.
				if(Player.is_nitroing == 0 && Player.is_Ghost == 0 && Player.is_Airplane == 0) Player.tempSpeed=WorldMovement.Speed;
				Player.is_Airplane = 1;
				Player.planeSmoke.enableEmission =true;
				// Passing true here is paired with returnToCenter(false) when startTimedAirplane
				// ends.
				Player.returnToCenter(true);

				// The vehicle renderer is hidden and the plane shown; startTimedAirplane reverses
				// both.
				ghostVehicle.enabled = false;
				plane.SetActive(true);
				StartCoroutine(smokeEffect());
				
				
				upgradeLevel = PlayerStatistics.getValue("Collectible_Airplane_Level");
				
				AirplaneTimer.fillAmount = 0.5f + upgradeLevel * 0.0833333333f;
				AirplaneTimer.transform.parent.gameObject.SetActive(true);

				iTween.PunchScale(AirplaneTimer.transform.parent.gameObject,iTween.Hash("x",1,"y",1,"time",1));
				
				// Swaps the vehicle audio to the propeller loop; startTimedAirplane picks a clip
				// by animType afterwards.
				ghostBikeAudioSource.clip = Resources.Load("SoundFx/propeller-3",typeof(AudioClip)) as AudioClip;
				ghostBikeAudioSource.Play();
				
				StartCoroutine("startTimedAirplane");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Handles pickups reported as a plain string; only "Headstart" (lower-case s, unlike the
    /// "HeadStart" object name above) starts anything.
    /// </summary>
    public void otherCollectibleHit(string collName)
    {
		specialBike = Player.specialBike;
        switch (collName)
        {
            case "Headstart":
                if (!Timers.Contains(HeadstartTimer))
                {
                    HeadstartTimer.transform.parent.localPosition = new Vector3(0, Timers.Count * (-110), 0);
                    Timers.Add(HeadstartTimer);
                }
                else { StopCoroutine("startTimedHeadstart"); }

                float upgradeLevel = PlayerStatistics.getValue("Collectible_HeadStart_Level");

                HeadstartTimer.fillAmount = 0.5f + upgradeLevel * 0.0833333333f;
                HeadstartTimer.transform.parent.gameObject.SetActive(true);

                iTween.PunchScale(HeadstartTimer.transform.parent.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1));

                // Collisions stay off and the camera effect stays set for the whole timer;
                // startTimedHeadstart calls endHeadstart and sets CameraEffectSet back to 0.
                Player.turnCollisionsOff();
                GameCoreLogic.CameraEffectSet = 1;
                // Pulls the follow camera to distance and height 3 while the headstart runs.
                SmoothCameraAdvanced.Distance = new LimitedFloat(3,0,4);
                SmoothCameraAdvanced.Height = new LimitedFloat(3, 0, 4);
				
                StartCoroutine("startTimedHeadstart");
                break;
        }
    }
    /// <summary>
    /// Short smoke burst: emits for 0.5 s, then stops; started by object rather than name, so the
    /// StopCoroutine calls here do not affect it.
    /// </summary>
    private IEnumerator smokeEffect()
    {
        startSmoke.GetComponent<ParticleEmitter>().emit = true;
        yield return new WaitForSeconds(0.5f);
        startSmoke.GetComponent<ParticleEmitter>().emit = false;
    }

    /// <summary>
    /// Nitro drains 0.004 per 0.05 s, 0.08 per second, so level 0 lasts about 6.25 s and level 6
    /// about 12.5 s; the loop exits once the fill is no longer positive.
    /// </summary>
    private IEnumerator startTimedNitro()
    {
        while (NitroTimer.fillAmount > 0f)
        {
            yield return new WaitForSeconds(0.05f);
            NitroTimer.fillAmount -= 0.004f;
        }
        // Shrinks the timer to zero scale; hideTimer, called when the tween completes, removes it
        // from the stack and restores its scale.
        iTween.ScaleTo(NitroTimer.transform.parent.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "hideTimer", "easetype", "easeInBack"));
        closeNitroCoins();
		// Restores the speed saved at pickup time before clearing the nitro flag.
		WorldMovement.Speed = Player.tempSpeed;
		Player.is_nitroing = 0;
		Player.nitroSmoke.enableEmission =false;
		
		Player.nitroUnGhost();
    }

    /// <summary>
    /// The sprite is chosen once at start, while the wait interval is checked on every tick using
    /// the current specialBike.
    /// </summary>
    private IEnumerator startTimedGhostTimer()
    {
		if(specialBike==3){GhostTimer.spriteName = "fillCircleGreen";}
			else{GhostTimer.spriteName = "fillCircle3Small";}
		
        while (GhostTimer.fillAmount > 0f)
        {
			// A 0.1 s wait halves the drain rate, so with specialBike 3 the same fill lasts twice
			// as long.
			if(specialBike==3){
				yield return new WaitForSeconds(0.1f);}
				else{yield return new WaitForSeconds(0.05f);}
            GhostTimer.fillAmount -= 0.002f;
        }
        iTween.ScaleTo(GhostTimer.transform.parent.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "hideTimer", "easetype", "easeInBack"));
        CharactersManipulation.unGhost();
        if (FOVTween != null) FOVTween.PlayForward();
    }
    /// <summary>
    /// Same countdown as the ghost timer, with the green sprite and slower drain when specialBike
    /// is 6.
    /// </summary>
    private IEnumerator startTimedMagnet()
    {
		if(specialBike==6){MagnetTimer.spriteName = "fillCircleGreen";}
			else{MagnetTimer.spriteName = "fillCircle3Small";}
		
        while (MagnetTimer.fillAmount > 0f)
        {
			if(specialBike==6){
				yield return new WaitForSeconds(0.1f);}
				else{yield return new WaitForSeconds(0.05f);}
            MagnetTimer.fillAmount -= 0.002f;
        }
        iTween.ScaleTo(MagnetTimer.transform.parent.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "hideTimer", "easetype", "easeInBack"));

        // Puts back the normal magnet range that the pickup raised to 5.5.
        GameCoreLogic.magnetRange = 1.5f;

        NGUITools.SetActive(magnetOnBike, false);
    }
    /// <summary>
    /// Shares specialBike 6 with the magnet, so that bike lengthens both the magnet and the
    /// double-score timers.
    /// </summary>
    private IEnumerator startTimedx2()
    {
		if(specialBike==6){x2Timer.spriteName = "fillCircleGreen";}
			else{x2Timer.spriteName = "fillCircle3Small";}
		
        while (x2Timer.fillAmount > 0f)
        {
			if(specialBike==6){
				yield return new WaitForSeconds(0.1f);}
				else{yield return new WaitForSeconds(0.05f);}
            x2Timer.fillAmount -= 0.002f;
        }
        iTween.ScaleTo(x2Timer.transform.parent.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "hideTimer", "easetype", "easeInBack"));

        // Replaces the doubled bonus set at pickup with the plain User_Level.
        HUD.setLevel(PlayerStatistics.getValue("User_Level"));

        NGUITools.SetActive(x2Object, false);

    }
    /// <summary>
    /// Armor countdown, slowed and shown green when specialBike is 5; ends with
    /// ArmorScript.armorLost.
    /// </summary>
    private IEnumerator startTimedArmor()
    {
		if(specialBike==5){ArmorTimer.spriteName = "fillCircleGreen";}
			else{ArmorTimer.spriteName = "fillCircle3Small";}
		
        while (ArmorTimer.fillAmount > 0f)
        {
			if(specialBike==5){
				yield return new WaitForSeconds(0.1f);}
				else{yield return new WaitForSeconds(0.05f);}
            ArmorTimer.fillAmount -= 0.002f;
        }
        iTween.ScaleTo(ArmorTimer.transform.parent.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "hideTimer", "easetype", "easeInBack"));

        transform.GetComponent<ArmorScript>().armorLost();
    }
    /// <summary>
    /// Airplane drains 0.0025 per 0.05 s, 0.05 per second: level 0 lasts about 10 s, about 20 s
    /// with specialBike 7.
    /// </summary>
    private IEnumerator startTimedAirplane()
    {
		if(specialBike==7){AirplaneTimer.spriteName = "fillCircleGreen";}
			else{AirplaneTimer.spriteName = "fillCircle3Small";}
		
        while (AirplaneTimer.fillAmount > 0f)
        {
			if(specialBike==7){
				yield return new WaitForSeconds(0.1f);}
				else{yield return new WaitForSeconds(0.05f);}
            // Once drained, the following steps undo the pickup in turn: vehicle shown, plane
            // hidden, actor parts restored, flags and smoke cleared, audio and camera reset.
            AirplaneTimer.fillAmount -= 0.0025f;
        }
        iTween.ScaleTo(AirplaneTimer.transform.parent.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "hideTimer", "easetype", "easeInBack"));
		
		ghostVehicle.enabled = true;
		NGUITools.SetActive(plane, false);
		closeAirCoins();
		
		StartCoroutine(smokeEffect());
		
		Player.is_Airplane = 0;
		Player.planeSmoke.enableEmission =false;
		
		// animType 1 and 2 each get their own idle clip; every other type falls back to the
		// motoride clip.
		if(Player.animType==1){ghostBikeAudioSource.clip = Resources.Load("SoundFx/skateboard",typeof(AudioClip)) as AudioClip;}
		else if(Player.animType==2){ghostBikeAudioSource.clip = Resources.Load("SoundFx/BikeIdle2",typeof(AudioClip)) as AudioClip;}
		else{ghostBikeAudioSource.clip = Resources.Load("SoundFx/motoride",typeof(AudioClip)) as AudioClip;}
		ghostBikeAudioSource.Play();
		
		Player.returnToCenter(false);
		BedbugCamCtrl.Defaults();

		CharactersManipulation.goGhostCollectEnd();
    }

    /// <summary>
    /// Headstart always ticks every 0.05 s at 0.003, 0.06 per second, so level 0 lasts about 8.3 s;
    /// it has no specialBike variant.
    /// </summary>
    private IEnumerator startTimedHeadstart()
    {
        while (HeadstartTimer.fillAmount > 0f)
        {
            yield return new WaitForSeconds(0.05f);
            HeadstartTimer.fillAmount -= 0.003f;
        }
        iTween.ScaleTo(HeadstartTimer.transform.parent.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "hideTimer", "easetype", "easeInBack"));
		CharactersManipulation.goGhostCollectEnd();
        GameCoreLogic.CameraEffectSet = 0;
        BedbugCamCtrl.Defaults();
        Player.endHeadstart();
    }

    /// <summary>
    /// Called by name from iTween's oncomplete when a timer finishes shrinking; plays a ding each
    /// time, then drops drained timers and restacks the rest.
    /// </summary>
    private void hideTimer()
    {
        AudioSystem.PlaySound("Ding", false, 0);
        for (int i = 0; i < Timers.Count; i++)
        {
            // Only timers whose fill reached zero are hidden; their parent scale is reset to 1 so
            // the next pickup shows them at full size.
            if (Timers[i].fillAmount == 0)
            {
                Timers[i].transform.parent.gameObject.SetActive(false);
                Timers[i].transform.parent.localScale = new Vector3(1, 1, 1);
                Timers.RemoveAt(i);
            }
        }
        // Restacks from the top: if the middle of three timers finishes, the remaining two move to
        // y 0 and -110.
        for (int i = 0; i < Timers.Count; i++)
        {
            Timers[i].transform.parent.localPosition = new Vector3(0, i * (-110), 0);
        }
    }
    /// <summary>
    /// Starts nitro visuals: tweens the FOV from the default up to 90 over 1 s through
    /// animateFieldOfView, and shrinks the contents of every block under Spawner at that moment.
    /// </summary>
    private void openNitroCoins()
    {
        GameCoreLogic.CameraEffectSet = 1;
        iTween.ValueTo(gameObject, iTween.Hash("from", BedbugCamCtrl._FOVActiveDefault, "to", 90, "time", 1, "onupdate", "animateFieldOfView", "easetype", iTween.EaseType.easeInOutCubic));

        // Blocks that appear under Spawner after this call are left untouched, since only the
        // containers found now are recorded in ActiveBlocks.
        foreach (Transform Block in Spawner)
        {
            Transform Street = Block.Find("StreetObjects");
            Transform Collectible = Block.Find("Collectibles");
            Transform Coins = Block.Find("Coins");
            if (Street)
            {
                ActiveBlocks.Add(Street);
                foreach (Transform child in Street)
                {
                    iTween.ScaleTo(child.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
                }
            }
            if (Collectible)
            {
                ActiveBlocks.Add(Collectible);
                foreach (Transform child in Collectible)
                {
                    iTween.ScaleTo(child.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
                }
            }
            
            if (Coins)
            {
                ActiveBlocks.Add(Coins);
                foreach (Transform child in Coins)
                {
                    iTween.ScaleTo(child.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 0.001f), "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
                }
            }
            // Only the first child of each NitroCoins container is activated and tracked.
            Transform NitroCoins = Block.Find("NitroCoins");
            if (NitroCoins)
            {
                GameObject fliper = NitroCoins.GetChild(0).gameObject;
                ActiveCoins.Add(fliper);
                NGUITools.SetActive(fliper, true);
            }
        }
    }
    
    /// <summary>
    /// For animType 4 the body, head and rocket parts are shown and the tires hidden; closeAirCoins
    /// reverses this.
    /// </summary>
    private void openAirCoins()
    {
		if(Player.animType==4)
		{
			NGUITools.SetActive(Player.actorBody,true);
			NGUITools.SetActive(Player.actorHead,true);
			NGUITools.SetActive(Player.actorRocket,true);
			NGUITools.SetActive(Player.budgerTires,false);
		}
		
		
		// Both caches are emptied on opening and on closing, so nothing carries over between
		// flights.
		GameObjectCache .Clear();
        RendererCache.Clear();
    }
    private void closeAirCoins()
    {
		GameObjectCache.Clear();
        RendererCache.Clear();
		
		if(Player.animType==4)
		{
			NGUITools.SetActive(Player.actorBody,false);
			NGUITools.SetActive(Player.actorHead,false);
			NGUITools.SetActive(Player.actorRocket,false);
			NGUITools.SetActive(Player.budgerTires,true);
		}
    }

    /// <summary>
    /// Tweens the FOV back from 90 to the default over 1.5 s; the tween's oncomplete calls
    /// closeNitro, which restores the level contents.
    /// </summary>
    private void closeNitroCoins()
    {
        GameCoreLogic.CameraEffectSet = 0;
        iTween.ValueTo(gameObject, iTween.Hash("from", 90, "to", BedbugCamCtrl._FOVActiveDefault, "time", 1.5f, "onupdate", "animateFieldOfView", "oncomplete", "closeNitro", "easetype", iTween.EaseType.easeInOutCubic));
        print("From ClickableCollectible CloseNitroCoins");
        BedbugCamCtrl.Defaults();
    }

    /// <summary>
    /// Grows back every child of the recorded containers and resets the coinFlip components under
    /// each activated NitroCoins child before hiding it, then empties both lists.
    /// </summary>
    private void closeNitro()
    {
        foreach (Transform Block in ActiveBlocks)
        {
            foreach (Transform child in Block)
            {
                iTween.ScaleTo(child.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
            }
        }
        foreach (GameObject fliper in ActiveCoins)
        {
            coinFlip[] flips = fliper.transform.GetComponentsInChildren<coinFlip>();
            foreach (coinFlip flip in flips)
            {
                flip.reset();
            }
            NGUITools.SetActive(fliper, false);
        }

        ActiveBlocks.Clear();
        ActiveCoins.Clear();
    }
    /// <summary>
    /// Called on each iTween update with the current FOV; the camera moves closer as the FOV
    /// widens.
    /// </summary>
    private void animateFieldOfView(float newFieldOfView)
    {
        Camera.main.fieldOfView = newFieldOfView;
        // Distance falls by 0.1 per degree above the default, and height never drops below 2.5: if
        // the default were 60, a FOV of 90 gives distance 1.5 and height 2.5.
        float distance = 4.5f -((newFieldOfView - BedbugCamCtrl._FOVActiveDefault) * 0.1f);
        float height = distance < 2.5f ? 2.5f: distance;

        SmoothCameraAdvanced.Distance = new LimitedFloat(distance, 0f, 4);
        SmoothCameraAdvanced.Height = new LimitedFloat(height, 0f, 4);
    }
}
