/*
 * Drives the player character of a lane-based runner: touch swipes and arrow keys change lanes
 * with iTween, Update applies gravity through the CharacterController every frame, and integer
 * flags track jumping, falling, gliding, ducking and landing to pick animations. LateUpdate casts
 * rays for drive-by sounds and trigger objects and gathers coins and collectibles within a magnet
 * sphere. Crashes go through crashCharacter and the static death flag, and Continue or
 * ContinueFromAd bring the character back with collisions off for a few seconds. Landing on tagged
 * ground builds car-climb and air-climb bonus chains, which are paid into the score on plain
 * ground. Awake and Start must run first, because they cache the HUD, the parent transforms and
 * the controller centre that the other methods use. Update must set raycastCenter before
 * LateUpdate reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using QuavaRix.StatsSystem;

public class ghostControler : MonoBehaviour
{
	/// <summary>
	/// Chooses between tutorial and game behaviour. The choice changes the HUD lookup, the popups,
	/// the close-call ray length, the police car and whether coins are animated.
	/// </summary>
	public enum _sceneControl{
		tutorial,
		game
	}
	
	private const float groundedDistance = 20;
	
	
	/// <summary>
	/// These flags are ints used as 0/1 switches. is_gliding has three values: 1 is a request from
	/// a long press or the space key, 2 means the glide is active once Update applies lift, and 0
	/// means no glide.
	/// </summary>
	public int is_jumping;
	public int is_gliding;
	/// <summary>
	/// In Update, 0 becomes 1 when the character is airborne and moving down or faster up than
	/// jumpSpeed. 1 becomes 2 once a fall clip is chosen. Landing or a lane change puts it back to
	/// 0.
	/// </summary>
	public int is_falling; // here we have 3 states ! 1 - going to be fall | 2 - falling
	public int is_ducking;
	public int is_grounded;
	public int is_nitroing;
	public int is_rampclimping;

	
	/// <summary>
	/// Static, so every instance sees one shared value. 1 means crashed: Update then only applies
	/// gravity and returns, swipes are ignored and the coin magnet stops. Start, Continue and
	/// ContinueAdFinished set it back to 0.
	/// </summary>
	public static int death = 0;
	/// <summary>
	/// When true, crashCharacter freezes time with timeScale 0 and returns without setting death.
	/// </summary>
	public bool PauseInsteadOfDeath;
	private HUDControl HUD;
	
	public characterSelection CharactersManipulation;
	public GameObject GameCamera;
	public Vector3 DefaultHeightPortrait;
	public Vector3 DefaultDistPortrait;
	public Vector3 DefaultHeightLandscape;
	public Vector3 DefaultDistLandscape;
	public GameObject thisGameObject;
	public GameObject thisGameObjectChild;
	private Transform characterTransform;
	private Vector3 characterControlerCenter;
	private Transform parentTransform;
	
	//Collectibles
	public GameObject[] coinImgs;    //for animation
	public Transform coinTarget;
	
	//Gas Pump
	public GasLogic gasLogic;
	public UISprite gasPumpMeter;
	public bool noRockets = false;
	
	public Vector3 ReachedGroundPosition;
	
	public Vector3 TestHitCorrection;
	
	//Animation
	private Animation characterJump;
	public Animation CharacterAnimation;
	public Animation comicSoundsAnimations;
	public Animation whooshSounds;
	public Animation frrrpSounds;
	public Animation crashScreenAnimation;
	public Animation wingsAnimation;
	public GameObject Wings;
	public GameObject bikeMagnet;
	private string currentComicSoundAnimation;
	
	//MovePositions
	public float[] lanes;
	public float[] vertLanes;
	/// <summary>
	/// Index into lanes. prevLane holds the lane left by the last sideways move, and
	/// checkCrashAgainst uses it to judge a failed close call.
	/// </summary>
	public int ActiveLane;
	public int ActiveVertLane;
	private int prevLane;
	

	public float slideSpeed = 0.7f;
	public float cameraTrailingDelay = 0.2f;
	
	public bool UseControllerMove = true;
	
	public CharacterController controller;
	
	public int controlSpeed;
	
	public iTween.EaseType SlideEaseType;
	private Vector3 tempPos;
	/// <summary>
	/// unpause turns on the time-scale ramp in Update. unpauseSpeed is the step added each frame,
	/// and it grows by 0.001 per frame.
	/// </summary>
	private int unpause;
	private float unpauseSpeed;
	
	//Police
	public Transform policeCar;
	public Animation policeCarAnimation;
	/// <summary>
	/// Becomes true after a first side bump and makes Update lerp the police car close. A second
	/// bump while it is true leads to copCatchingGhost. copCloseCounter clears it after 10 seconds.
	/// </summary>
	private bool copCarClose;
	public Vector3 copCarFarPos;
	public Vector3 copCarClosePos;
	
	/// <summary>
	/// Set to 1 by the continue paths and by nitroUnGhost, so that turnCollisionOn also calls
	/// unGhost when its delay ends.
	/// </summary>
	public int continued;
	public int is_Ghost;
	private bool driveByLeft;
	private bool driveByRight;
	/// <summary>
	/// Result of the forward ray in Update. A lane change while it is true starts a close call:
	/// closeCallingLeft or closeCallingRight is set until unPause clears it.
	/// </summary>
	private bool closeCallHit;
	public int hasCrashed;
	private int closeCallingLeft;
	private int closeCallingRight;
	/// <summary>
	/// Set when a crash check hits during a close call. unPause then raises notCloseCall instead of
	/// ghostCloseCall.
	/// </summary>
	private int notGoodCloseCall;
	
	//Particles
	public ParticleSystem headstartBlow;
	public ParticleSystem newPlanepoof;
	public ParticleSystem newCrashAnim;
	public ParticleSystem newCrashLeft;
	public ParticleSystem newCrashRight;
	public ParticleSystem dirtRoadSmoke;
	public ParticleSystem asphaltRoadSmoke;
	public ParticleSystem nitroSmoke;
	public ParticleSystem planeSmoke;
	public ParticleSystem fireParticle;
	public ParticleSystem flash;
	public ParticleSystem flashLeft;
	public ParticleSystem flashRight;
	public ParticleEmitter collect1;
	public ParticleEmitter collect2;
	public ParticleEmitter collect3;
	public ParticleEmitter collect4;
	
	public _sceneControl SceneControl = _sceneControl.game;
	private Vector3 moveDirection = Vector3.zero;
	public bool showGizmos = true;
	public float groundedCheckOffset = 0.7f;
	/// <summary>
	/// Layer masks for the physics queries. mask is used by the drive-by side rays and the forward
	/// close-call ray, coinsMask by the coin magnet, collectibleMask by the collectible sphere and
	/// groundExcludeMask by the ground-snap ray.
	/// </summary>
	private int mask = 256;
	private int collectibleMask = 512;
	private int coinsMask = 4096;
	private int groundExcludeMask = 8192;
	private bool leftHit = true;
	private bool rightHit = true;
	/// <summary>
	/// Result of the short downward ray after each Move. Update counts it as grounded alongside
	/// controller.isGrounded.
	/// </summary>
	private bool reachedGround = true;
	/// <summary>
	/// Normal jumps left before goUp falls back to rocket jumps. Landing, idling and ducking set it
	/// back to 1.
	/// </summary>
	public int jumpsLeft = 1;
	/// <summary>
	/// While false, checkCrashAgainst ignores obstacles. The continue, armour and nitro paths clear
	/// it, and turnCollisionOn sets it again.
	/// </summary>
	private bool characterCollisions = true;
	public int duckSpeed = 14;
	/// <summary>
	/// A non-zero value means the duck timer in Update is running.
	/// </summary>
	private Vector3 ducked = Vector3.zero;
	public int coinsNum = 1;
	/// <summary>
	/// Coins whose visual is nearer than this to the magnet centre are collected. Coins farther
	/// away but still inside the magnet radius are pulled in.
	/// </summary>
	private float minDistance = 1f;
	private int slowmo_Active;
	private GameObject groundGO;
	private GameObject prevGroundGO;
	private string groundTag = string.Empty;
	
	/// <summary>
	/// Caches the HUD by tag only in the game scene. It also stores the parent object, which lane
	/// changes tween in x, and the controller centre used to build raycastCenter. It needs a parent
	/// transform and a CharacterController on this object.
	/// </summary>
	private void Awake () 
	{
		print(Application.persistentDataPath);
		
		if ( SceneControl == _sceneControl.game )
		{
			HUD = GameObject.FindGameObjectWithTag("hud").GetComponent<HUDControl>();
		}
		
		characterTransform = this.transform;
		
		controller = gameObject.GetComponent<CharacterController>();
		
		thisGameObject = characterTransform.parent.gameObject;
		parentTransform = characterTransform.parent;
		characterControlerCenter = controller.center;
	}
	
	// Use this for initialization
	void Start () 
	{
		// A static field keeps its value across scene loads, so death is cleared here for every
		// new run.
		death = 0;
	    controller = gameObject.GetComponent<CharacterController>();
		
		fireParticle.enableEmission = false;
		
		characterTransform = this.transform;
		thisGameObject = characterTransform.parent.gameObject;
		
		parentTransform = characterTransform.parent;
		
		
		// In the tutorial Awake skips the tag lookup, so the HUD is searched by type instead.
		if (HUD == null) 
		{
			HUD = FindObjectOfType(typeof(HUDControl)) as HUDControl;
		}
		// The first game run shows the info popup once and stores firstpopup as 1. Later runs show
		// the offer-unlock popup only when AdsSystem has offers.
		if (PlayerStatistics.getValue("firstpopup") == 0 && SceneControl != _sceneControl.tutorial) 
		{
			HUD.popTheInfoPopup();
			
			PlayerStatistics.updateValue("firstpopup", 1, false);
		} else 
		if (PlayerStatistics.getValue("firstpopup") == 1 && SceneControl != _sceneControl.tutorial) 
		{
			if (AdsSystem.Instance.Offers.Count > 0) 
				{
				HUD.PopOfferUnlock();
					
				}
		}
		ghostMesh = actorBody.GetComponent<SkinnedMeshRenderer>();
	}
	/// <summary>
	/// Moves the character to a new x while keeping its current y and z.
	/// </summary>
	private void SlideUpdateCallBack(float newValue) 
		{
		characterTransform.position = new Vector3(newValue, characterTransform.position.y, characterTransform.position.z);
		}
	
	
	
	/// <summary>
	/// Animates a pooled coin image toward the HUD coin target. It does nothing in the tutorial or
	/// at quality level 0. step walks the pool in a circle: with three images the calls use 0, 1,
	/// 2, then wrap back to 0.
	/// </summary>
	private void tweenCoin()
	{
		if(SceneControl == _sceneControl.tutorial)
			return;
		
		if(OptionsSystem.Quality == 0)
			return;
		
		if(step == coinImgs.Length)
		{
			step = 0;
		}

		MeshRenderer coin = coinImgs[step].transform.GetChild(0).GetComponent<MeshRenderer>();
		
		coin.enabled = true;
		
		NGUITools.SetActive(coinImgs[step],true);
			
		//reconfig coins to match ghost final position
		coinImgs[0].GetComponent<iTweenPath>().nodes[3] = coinTarget.position;
		
		
		
		// movetopath false means the coin does not get a curve from its current position to the
		// start of the path. The renderer is passed as oncompleteparams so closeCoin hides exactly
		// this coin when its 0.8 s flight ends.
		iTween.MoveTo(coinImgs[step], iTween.Hash("path",iTweenPath.GetPath("coinDrop"),"time",0.8f,"easeType",	"linear", "movetopath", false,  "oncomplete",  "closeCoin", "oncompletetarget",  gameObject, "oncompleteparams", coin) );
		
		
		step++;

	}
	
	private void closeCoin(MeshRenderer coin){
		
		coin.enabled = false;
		
	}
	
	/// <summary>
	/// Makes the next tweenCoin start from the first pooled image.
	/// </summary>
	public void changeStep(){
		step = 0;
	}
	
	private int step = 0;
	
	
	
	/// <summary>
	/// Update adds duckSpeed each second to duckCounter until this target is reached. With 14 and
	/// 15 a duck lasts about 15 / 14 ≈ 1.07 s.
	/// </summary>
	public float duckCounterTarget = 15f;
	
	public float jumpSpeed = 8.0f;
	
	/// <summary>
	/// defaultGravity is the value that glide and airplane changes fall back to. gravity is the
	/// value in use: 0 while flying as an airplane and lowered while gliding.
	/// </summary>
	public float defaultGravity = 12f;
	public float gravity = 20.0f;
	/// <summary>
	/// Ends any glide and launches the character. extraSpeed ≥ 0 is added to jumpSpeed. -1 divides
	/// jumpSpeed by a factor that shrinks as world speed rises: with jumpSpeed 8 and Speed −
	/// StartSpeed = 20, 8 / 1.3 ≈ 6.15. -2 gives 8 / 1.7 ≈ 4.7. Any other negative value leaves the
	/// vertical speed as it was but still plays RampClimp.
	/// </summary>
	public void extraJump(float extraSpeed)
	{
		if ( is_gliding > 0 ) 
			{
				is_gliding = 0;
			}
			is_jumping = 1;
			if ( extraSpeed >= 0.0f ) 
			{
				moveDirection.y = jumpSpeed + extraSpeed;
			} else if ( extraSpeed == -1.0f ) 
			{
				moveDirection.y = jumpSpeed / ( 1.5f -( WorldMovement.Speed-WorldMovement.StartSpeed )*0.01f );
			} else if ( extraSpeed == -2.0f ) 
			{
				moveDirection.y = jumpSpeed / 1.7f;
			}
		
		
		CharacterAnimation.CrossFade("RampClimp");
	}
	
	
	/// <summary>
	/// After 1.5 s of scaled time, clears CameraEffectSet. Other methods here check that flag
	/// before changing camera damping or using close-ups.
	/// </summary>
	public IEnumerator resetCamera()
	{
		yield return new WaitForSeconds(1.5f);
		
		GameCoreLogic.CameraEffectSet = 0;
		
	}
	/// <summary>
	/// Handles an obstacle collider. Glass is broken and never counts as a hit. During a close
	/// call, a hit once the character is more than half a unit past prevLane's x becomes a side
	/// bump instead of a crash. For example, with prevLane at x 0, moving left and standing at x
	/// −0.6, goHitRight runs. Normal time is restored and notGoodCloseCall is set.
	/// </summary>
	public void checkCrashAgainst(Collider collider)
	{
		if (collider.name == "Glass") 
		{
			collider.GetComponent<BreakGlass>().BreakIt();
			return;
		}
		
		if (closeCallingLeft == 1 && characterTransform.position.x < lanes[prevLane] - 0.5f) 
		{
			Time.timeScale = 1f;
			unpause = 0;
			goHitRight();
			notGoodCloseCall = 1;
			return;
		}
		if (closeCallingRight == 1 && characterTransform.position.x > lanes[prevLane] + 0.5f) 
		{
			Time.timeScale = 1f;
			unpause = 0;
			goHitLeft();
			notGoodCloseCall = 1;
			return;
		}
		// Slow motion and ghost mode ignore hits. Armour absorbs one hit: slow motion, camera
		// shake, armour end, then collisions stay off for 3 s.
		if (slowmo_Active == 0 && is_Ghost == 0) 
		{
			if (armored == 0 && characterCollisions) 
			{
				
				string collName = collider.gameObject.name;
				// A crash during a close call first tweens the character back to prevLane's x in
				// 0.1 s, puts time back to normal and clears both close-call flags.
				if (closeCallingLeft == 1 || closeCallingRight == 1) 
				{
					iTween.MoveTo(thisGameObject, iTween.Hash("x", lanes[prevLane], "time", 0.1f, "delay", 0f, "islocal", true));
					Time.timeScale = 1f;
					unpause = 0;
					closeCallingLeft = 0;
					closeCallingRight = 0;
				}
				
				crashCharacter(collName);
			} else if (armored == 1) {
				StartCoroutine(SlowMo());
				iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.2f, 0.2f, 0.3f),  0.2f);
				AudioSystem.PlaySound ("Voice_boyCrash",false,0);
				GameLogic.GetComponent<ArmorScript>().armorEndTime();
				armored = 0;
				characterCollisions = false;
				StartCoroutine(turnCollisionOn(3f));
			}
		}
	}
	
	
	
		
	/// <summary>
	/// Runs after Update, so it reads the raycastCenter set in this frame's Update. A 1-unit
	/// forward ray starts AnimateTrigger animations. Two diagonal 3.5-unit rays, at 45° to each
	/// side, play a drive-by sound only on the frame a vehicle first appears on that side.
	/// </summary>
	private void LateUpdate ()
	{
		RaycastHit hit;
		bool isHit = Physics.Raycast( raycastCenter -TestHitCorrection , parentTransform.forward, out hit, 1f, 131072 );
		
		if(isHit && hit.collider.name == "AnimateTrigger")
		{
			hit.transform.GetComponent<AnimateTrigger>().PlayAnimation();
		}
			
		
		
		RaycastHit leftHitObj;
		leftHit = Physics.Raycast( raycastCenter , new Vector3(-1, 0 , 1), out leftHitObj, 3.5f, mask );
		
		RaycastHit rightHitObj;
		rightHit = Physics.Raycast( raycastCenter , new Vector3(1, 0 , 1), out rightHitObj, 3.5f, mask );
		
		if(leftHit)
		{
			if(!driveByLeft)
			{
				driveByLeft = true;
				// Random.Range with ints excludes the maximum, so this picks driveby0 or driveby1.
				// The last argument, -1 here and 1 on the right, matches the side.
				AudioSystem.PlaySound("driveby" + UnityEngine.Random.Range(0,2), 0.6f, false, -1);
			}
		}
		else
			driveByLeft = false;
			
		if(rightHit)
		{
			if(!driveByRight)
			{
				driveByRight = true;
				AudioSystem.PlaySound("driveby" + UnityEngine.Random.Range(0,2), 0.6f, false, 1);
			}
		}
		else
			driveByRight = false;
		
		Collider[] hitColliders;
		
		// Subtracting (0,0,−1) moves the magnet centre one unit forward along z from
		// raycastCenter.
		Vector3 magnetThingPos = raycastCenter - new Vector3(0,0,-1);
		
		//normal magnet
		float magnetRadius =  GameCoreLogic.magnetRange;

		
		// Coins are magnetised only while alive. Each coin collider's first child is the visual
		// that gets hidden or pulled.
		if(death == 0)
		{
			
			hitColliders = Physics.OverlapSphere(magnetThingPos, magnetRadius, coinsMask);
		
			if (hitColliders != null)
			{
				int i = 0;
				//Check when there is a new collider coming into contact with the sphere
				while (i < hitColliders.Length )
				{
					
					Transform inType = hitColliders[i].transform;
					Transform childType = inType.GetChild(0);
					
					float currentDistance = Vector3.Distance(childType.position,magnetThingPos);
					
					if( currentDistance < minDistance)
					{
						AudioSystem.PlaySound("lootcoin1", 0.2f, false, 0);
						
				 		childType.renderer.enabled = false;
						
						hitColliders[i].enabled = false;

						// Adds coinsNum coins to the run total for each coin collected.
						PlayerStatistics.updateValue("Run_Coins",true, coinsNum , true);
						
						if(GhostHitCoin != null){
							GhostHitCoin();
						}
						
						coinFlip fireCheck =  childType.GetComponent<coinFlip>();
						
						// Coins with a fireGroupID above 0 form groups. Taking a coin from a
						// different group sets the count back to 0. Listeners get [collected so
						// far, group size]. AllFireCoinsCollected fires when five coins of one
						// group are taken with no coin of another group in between.
						if(fireCheck.fireGroupID > 0){
							
							tweenCoin();
							
							collect1.Emit(1);
							collect2.Emit(1);
							
							
							if(fireCheck.fireGroupID != activeFireGroupID){
							
								activeFireGroupID = fireCheck.fireGroupID;
								
								fireCoinsSum = 0;
								
							}
							
							fireCoinsSum++;
							
							
							int[] _list = new int[2];
							
							_list[0] = fireCoinsSum;
							_list[1] = fireCheck.fireGroupSum;
							
							if(GhostHitFireCoin != null){
								
								GhostHitFireCoin(_list);
								
							}
							
							
							if(fireCoinsSum == 5){
								
								if(AllFireCoinsCollected != null)
									AllFireCoinsCollected();
								
								activeFireGroupID = 0;
								fireCoinsSum = 0;
							}
							
						}
						else{
							
							tweenCoin();
							
							collect3.Emit(1);
							collect4.Emit(1);
							
						}
						
						
						
						fireCheck.delayedReset();
						
					}
					else if(currentDistance <= magnetRadius ){
						
						// The pull step is radius / distance units per frame, so it grows as the
						// coin gets nearer. With radius 5, a coin 2.5 away moves 2 units this
						// frame.
						float speed = magnetRadius / currentDistance;
						childType.position = Vector3.MoveTowards( childType.position, magnetThingPos, speed );
					}
					
					i++;
					
				}
			}
		}
		
		
		Collider[] hitCollidersCollectibles;
		
		
		
		
		// Collectibles use a fixed 1-unit sphere, not the magnet radius, and this check runs
		// whether or not death is set.
		hitCollidersCollectibles = Physics.OverlapSphere(magnetThingPos,	1f, collectibleMask);
		
		
		
		
		if (hitCollidersCollectibles != null)
		{
			
			int i = 0;
			//while We Have More Then One Collider Intersection:
			while (i < hitCollidersCollectibles.Length )
			{
				
				Transform childRenderer = hitCollidersCollectibles[i].transform.GetChild(0);

				childRenderer.GetComponent<MeshRenderer>().enabled = false;	
				// Disabling the collider keeps the same collectible from being reported again on
				// the next frame.
				hitCollidersCollectibles[i].collider.enabled = false;
				
				if(GhostHitCollectible != null)
					GhostHitCollectible(hitCollidersCollectibles[i].gameObject);
				
				AudioSystem.PlaySound("CollectibleCollect", false, 0);
				
				collect3.Emit(1);
				collect2.Emit(10);

				i++;
			}
			
		}
		
	}
	
	/// <summary>
	/// These events are static, so subscribers receive them from any instance. Each raise here that
	/// has a null check is skipped when nothing is subscribed.
	/// </summary>
	public static event System.Action<GameObject> GhostHitCollectible;	
	public static event System.Action<string> GhostHitCollectibleString;
	public static event System.Action<string> GhostHitCollectibleButton;
	public static event System.Action GhostHitCoin;
	public static event System.Action GhostDoubleTaped;
	public static event System.Action<int[]> GhostHitFireCoin;
	public static event System.Action AllFireCoinsCollected; 
	public static event System.Action UserHasCrashed;
	public static event System.Action ghostCloseCall;
	public static event System.Action notCloseCall;
	
	
	/// <summary>
	/// Order matters in this method. Grounded and landing state is settled first, then the fall and
	/// idle animations, then the death early return, then glide, gravity and movement, input, the
	/// time ramp, the duck timer and the police car. Falling below y −10 while alive counts as a
	/// crash named Trum.
	/// </summary>
	private void Update () 
	{
		
		if(this.transform.position.y < -10 && death == 0){
			
			crashCharacter("Trum");
			
		}
		
		
		// Gravity is chosen here only when not gliding or headstarting, because those states set
		// their own values.
		if ( is_gliding == 0 && is_Headstarting == 0 ) 
		{
			if ( is_Airplane == 1 ) 
			{
				gravity = 0.0f;
			} else 
			{
				gravity = defaultGravity;
			}
		}
		if(SceneControl == _sceneControl.game)
		{
			if(WorldMovement.Speed > 0)
			{
				// The close-call ray grows with speed: at Speed 20 it reaches 7 units. It reads
				// raycastCenter before this frame's update further down, so it uses last frame's
				// position.
				closeCallHit = Physics.Raycast( raycastCenter , characterTransform.forward, WorldMovement.Speed * 0.35f, mask );
			}
		}
		else
		{
			closeCallHit =  Physics.Raycast( raycastCenter , characterTransform.forward, 6f, mask);
		}
		
		if ( controller.isGrounded || reachedGround) 
		{
			
			// Touching down while a duck slam is active skips the normal landing block below, so
			// the land bonuses are checked here instead.
			if(is_grounded == 0 &&is_ducking == 1){
				
				CheckLandBonuses();
				
				AudioSystem.RevBike(0.4f,true);
			}
			
			is_grounded = 1;
			is_jumping = 0;
		} else if ( !controller.isGrounded && !reachedGround && is_grounded == 1 ) 
		{
			is_grounded = 0;
			is_rampclimping = 0;
			AudioSystem.RevBike(0.6f);
		}
		
		//-----------------------------//------------------------
		if(SceneControl == _sceneControl.tutorial)
		{
			if(!TutorialMovement.SetMove && CharacterAnimation.isPlaying)
			{
				CharacterAnimation.Stop("idle2");
			}
		}
		//-----------------------------------------------------
		
		if(is_grounded == 1 && is_falling >0 && is_ducking == 0)
		{
			if(is_Airplane == 1)
				return;
			
			if(is_Headstarting == 1)
				return;
			
			if(AudioSystem.Instance.idleFirstTime != 0)
			{
				AudioSystem.PlaySound("land",0.3f, false, 0);
				AudioSystem.RevBike(0.4f,true);
			}
			else
				AudioSystem.Instance.idleFirstTime = 1;
			

			
			is_falling = 0;
			
			if(death == 1)
			{
				return;
			}
			
			jumpsLeft = 1;
			
			rewindComicSound();
			comicSoundsAnimations.Play("doop");
			currentComicSoundAnimation = "doop";
			
			// animType selects the vehicle's animation set: 1 scooter, 0 or 4 plain, 2 wheels, 3
			// quad. The same mapping is repeated in the idle, glide and reset code.
			if(animType == 1){
				CharacterAnimation.Play("LandScoot");
			}
			if(animType == 0 || animType == 4){
				CharacterAnimation.Play("Land");
			}
			else if(animType == 2){
				CharacterAnimation.Play("WheelLand");
			}
			else if(animType == 3){
				CharacterAnimation.Play("Land");
			}
			
			
			CheckLandBonuses();
			
			
		}
		
		if ( is_grounded == 0 && is_falling == 1 ) 
		{
			SmoothCameraAdvanced.Damping = SmoothCameraAdvanced.Damping +0.1f;
		}
		
		// Airborne and not ducking: falling starts when moving down, or when going up faster than
		// jumpSpeed, as after extraJump or a rocket.
		if ( is_grounded == 0 && is_falling == 0 && is_ducking == 0 ) 
		{
			if ( moveDirection.y < 0.0f || moveDirection.y > jumpSpeed ) 
			{
				is_falling = 1;
			}
		}
		
		if ( is_falling == 1 ) //Transition 1 -> 2
		{
			// Waits until the current clip ends or RampClimp is running, so a jump clip finishes
			// before the fall starts.
			if ( CharacterAnimation.isPlaying == false || CharacterAnimation["RampClimp"].enabled == true ) 
			{
				if ( is_gliding < 1 ) 
				{
					
					if(animType == 2)
					{
						CharacterAnimation.CrossFade("Wheelfall");
					}
					else
					{
						CharacterAnimation.CrossFade("StartFall");
					}
					is_falling = 2;
					
				}
			}
		}
		
		if ( is_falling == 2 && CharacterAnimation.isPlaying == false && is_gliding < 1 ) 
		{
			if(animType == 2)
			{
				CharacterAnimation.CrossFade("Wheelfall");
			}
			else
			{
				CharacterAnimation.CrossFade("Fall");
			}
		}
		
		// The idle clip is chosen only when nothing is playing. This also re-arms one jump and
		// ends the duck flag.
		if ( CharacterAnimation.isPlaying == false && is_grounded == 1 && is_rampclimping == 0 && is_falling == 0 && death == 0 ) 
		{
		    if(is_Airplane == 0)
			{
				if(is_Headstarting == 0)
				{
					if(animType == 1){
						CharacterAnimation.CrossFade("idleScoot");
					}
					else if(animType == 0 || animType == 4){
						CharacterAnimation.CrossFade("idle2");
					}
					else if(animType == 2){
						CharacterAnimation.CrossFade("idleWheels");
					}
					else if(animType == 3){
						CharacterAnimation.CrossFade("idleQuad");
					}
				
				}else{
					
					CharacterAnimation.CrossFade("headstart3");
					
				}
			}
			else
			{
				CharacterAnimation.CrossFade("AirplaneIdle");
			}
			
			is_ducking = 0;
			jumpsLeft = 1;
			
		} else if (is_falling > 0 && is_Airplane == 1)
		{
			is_falling = 0;
			CharacterAnimation.CrossFade("AirplaneIdle");
		}
		
		// While dead: the road smoke stops, the world or tutorial movement halts, and an airborne
		// character keeps falling. The return skips glide, input and ducking.
		if ( death == 1 ) 
		{
			asphaltRoadSmoke.enableEmission = false;
			if ( WorldMovement.timeStopped == 0f && SceneControl == _sceneControl.game ) 
			{
				WorldMovement.timeStopped = 1f;
			}
			if ( SceneControl == _sceneControl.tutorial && TutorialMovement.SetMove == true ) 
			{
				TutorialMovement.SetMove = false;
			}
			if ( is_grounded == 0 ) 
			{
				if ( moveDirection.y > -6.0f ) 
				{
					moveDirection.y -= gravity * Time.deltaTime;
				}
				controller.Move( moveDirection * Time.deltaTime );
			}
			return;
		}
		
		// A requested glide starts once the character is descending. With Glide_Level 4, lift is
		// 4/2 + 1 = 3 and gravity is 6 − 4×0.5 = 4.
		if ( moveDirection.y <= 0.0f && is_gliding == 1 && is_Airplane == 0 ) 
		{
			if(animType == 1)
			{
				CharacterAnimation.CrossFade("idleScoot");
			}
			else if(animType == 0 || animType == 4){
				CharacterAnimation.CrossFade("idle2");
			}
			else if(animType == 2){
				CharacterAnimation.CrossFade("idleWheels");
			}
			else if(animType == 3){
				CharacterAnimation.CrossFade("idleQuad");
			}
			wingsAnimation["wingsAnimation"].speed = 1.5f;
			float extraLift =  PlayerStatistics.getValue("Glide_Level")/2;
			moveDirection.y = extraLift + 1f;
			wingsAnimation.Play();
			is_gliding = 2;
			AudioSystem.PlaySound ("flapWings",false,0);
			BedbugCamCtrl.GlideCam();
			gravity = 6f - PlayerStatistics.getValue("Glide_Level")*0.5f;	
		}
		
		// Landing during a glide plays the wings backwards and restores gravity.
		if ( is_grounded == 1 && is_gliding == 2 ) 
		{
			wingsAnimation["wingsAnimation"].speed = -1f;
			wingsAnimation.Play();
			is_gliding = 0;
			BedbugCamCtrl.Defaults();
			gravity = defaultGravity;
		}
		
		if(is_gliding == 2)
		{
			QuavaRix.StatsSystem.PlayerStatistics.updateValue("Run_Glide_Time", Time.deltaTime, true);
		}
		
		// LateUpdate and next frame's close-call ray read this value.
		raycastCenter = characterTransform.position + characterControlerCenter;
		
		if(is_falling == 1)
		{
			if(GameCoreLogic.CameraEffectSet == 0)
				SmoothCameraAdvanced.Damping = SmoothCameraAdvanced.Damping + 6*Time.deltaTime;
		}
		
		// An airplane on the ground that is not jumping skips gravity and movement entirely.
		if(is_Airplane == 0 || is_grounded == 0 || is_jumping == 1)
		{
		
			// Gravity is applied only while the vertical speed is above −6, so the fall speed
			// settles near −6. A duck slam starts at −16 with jumpSpeed 8, so it keeps that speed
			// until it lands.
			if ( moveDirection.y > -6.0f ) 
			{
				moveDirection.y -= gravity * Time.deltaTime;
			}	
			
			controller.Move( moveDirection * Time.deltaTime );
			RaycastHit _hit;
			// After moving, a 1.4-unit ray down from the offset position finds the ground. If the
			// character has sunk below the hit point, it is lifted onto it.
			reachedGround = Physics.Raycast( characterTransform.position + ReachedGroundPosition, -Vector3.up, out _hit, 1.4f, groundExcludeMask );
			if (reachedGround && characterTransform.position.y < _hit.point.y ) 
			{
				characterTransform.position = new Vector3(characterTransform.position.x,_hit.point.y,characterTransform.position.z);
			}
		}
		
		#region KeyboardTests
		
		if(UnityEngine.Input.GetKeyDown("left"))
		{
			goLeft();
		}
		if(UnityEngine.Input.GetKeyDown("up"))
		{
			goUp();
		}
		if(UnityEngine.Input.GetKeyDown("right"))
		{
			goRight();
		}
		if(UnityEngine.Input.GetKeyDown("down"))
		{
			goDown();
		}
		if ( Input.GetKeyDown("space") == true && is_gliding == 0 )	
		{
			is_gliding = 1;
		}
		
		if ( Input.GetKeyUp("space") == true ) 
		{
			ReverseGlide();
		}
		#endregion
		
		#region Unpause
		// Brings timeScale back to 1 in growing steps: 0, 0.001, 0.002 and so on. From 0.8 this
		// takes about 21 frames before the value is clamped to 1 and the ramp ends.
		if ( unpause == 1 ) 
		{
			if ( Time.timeScale < 1.0f ) 
			{
				Time.timeScale = Time.timeScale + this.unpauseSpeed;
				this.unpauseSpeed = this.unpauseSpeed + 0.001f;
			} else 
			{
				Time.timeScale = 1.0f;
				unpause = 0;
				unpauseSpeed = 0.0f;
			}
		}
		#endregion
		
		// Bike 7 rides ducked all the time. The crash tester is lowered to 3.2 once, and
		// isAlwaysDucking latches until resetCrashCollider clears it.
		if ( specialBike == 7 && isAlwaysDucking == 0 ) 
		{
			print("Is Checking For Bike Ducking");
			ducked = Vector3.zero;
			isAlwaysDucking = 1;
			crashTester.localPosition = new Vector3(-8.18f, 3.2f, .36f);
			
		}
		
		
		// Ends a timed duck: the crash tester goes back to height 3.5 and the camera returns to
		// its defaults.
		if (ducked != Vector3.zero && isAlwaysDucking == 0) 
		{
			duckCounter += duckSpeed*Time.deltaTime;
			if (duckCounter >= duckCounterTarget) 
			{
				ducked = Vector3.zero;
				crashTester.localPosition = new Vector3(-8.18f, 3.5f, .36f);
				duckCounter = 0f;
				GameCoreLogic.CameraEffectSet = 0;
				if ( GameCoreLogic.CameraEffectSet == 0 ) 
				{
					BedbugCamCtrl.Defaults();
				}
			}
		}
		
		// Smoke Point !!!!
		if(is_nitroing == 0 && is_grounded == 1 && WorldMovement.Speed > 0 && CharacterAnimation["Duck1"].enabled == false && CharacterAnimation["Duck2"].enabled == false && CharacterAnimation["DuckScoot"].enabled == false)
		{
			asphaltRoadSmoke.enableEmission = false;
		}
		
		else if(is_nitroing == 0 && is_grounded == 1 && WorldMovement.Speed > 0 && CharacterAnimation["Duck1"].enabled == false && CharacterAnimation["Duck2"].enabled == false && CharacterAnimation["DuckScoot"].enabled == false)
		{
			asphaltRoadSmoke.enableEmission = true;
		}
		
		else
		{
			asphaltRoadSmoke.enableEmission = false;
		}
		
		
		
		
		// Lerp with a per-frame factor eases the police car toward its target. The close approach
		// uses a factor four times larger, so it is faster.
		if(SceneControl == _sceneControl.game)
		{
			if ( copCarClose ) 
			{
				policeCar.localPosition = Vector3.Lerp(policeCar.localPosition, copCarClosePos, 4.0f*Time.deltaTime);
			} else 
			{
				policeCar.localPosition = Vector3.Lerp(policeCar.localPosition, copCarFarPos, Time.deltaTime);
			}
		}
		
	}
	
	private void checkClimb(string staToUpdate)
	{
		print("Stat To Update: " + staToUpdate);
	}
	
	/// <summary>
	/// Counts car-climb landings in a row. Landing number n adds 10 + 5n, so three in a row add 15
	/// + 20 + 25 = 60. Achievements are reported at 5, 10 and 20. The total is paid out when
	/// resetLandCounters calls countCarBonus.
	/// </summary>
	private void giveCarClimbBonus()
	{
		
		LandTimesCar += 1;
		
		AudioSystem.PlaySound("climb", 1f, 0.5f, false, 0);
		
        PlayerStatistics.updateValue("Run_CarClimb", LandTimesCar, false);
		PlayerStatistics.updateValue("Run_CarClimbs", 1, true);
		
		if(LandTimesCar == 5)
			BedbugAchievements.reportProgressOn("Run_CarClimbX5", 1f, true);
		
		if(LandTimesCar == 10)
			BedbugAchievements.reportProgressOn("Run_CarClimbX10", 1f, true);
		
		if(LandTimesCar == 20)
			BedbugAchievements.reportProgressOn("Run_CarClimbX20", 1f, true);
		
        Carbonus += 10 + (5 * LandTimesCar);
        HUD.GhostHUDPop.Add("[0090ff]CarClimb[-] x" + LandTimesCar,Color.white, 0.3f);
	}
	
	/// <summary>
	/// Shows the stored car-climb bonus, adds it to WorldMovement.AddedScore and resets both the
	/// chain count and the bonus.
	/// </summary>
	private void countCarBonus()
	{
		AudioSystem.PlaySound("winSound",0.5f, false, 0);
		
		HUD.hdtext.Add("[00ffff]CarClimb Bonus[-]", Color.white, 0.3f);
		HUD.hdtext.Add(string.Empty + Carbonus +"points", Color.white, 0.6f);
		
		WorldMovement.AddedScore += Carbonus;
		Carbonus = 0;
		LandTimesCar = 0;
		
	}
	
	/// <summary>
	/// Works like the car-climb chain: landing n adds 10 + 5n to Airbonus, with no achievements.
	/// </summary>
	private void giveAirClimbBonus()
	{
		LandTimesAir += 1;
		
		AudioSystem.PlaySound("climb", 1f, 0.5f, false, 0);
		
        PlayerStatistics.updateValue("Run_AirClimb", LandTimesAir, false);
		PlayerStatistics.updateValue("Run_AirClimbs", 1, true);
        Airbonus += 10 + (5 * LandTimesAir);
        HUD.GhostHUDPop.Add("[0090ff]AirClimb[-] x" + LandTimesAir,Color.white, 0.3f);
	}
	
	private void countAirBonus()
	{
		AudioSystem.PlaySound("winSound",0.5f, false, 0);
		
		HUD.hdtext.Add("[0090ff]AirClimb Bonus[-]", Color.white, 0.3f);
		HUD.hdtext.Add("[00ffff]" + Airbonus +"points[-]", Color.white, 0.6f);
	
		WorldMovement.AddedScore += Airbonus;
		Airbonus = 0;
		LandTimesAir = 0;
	}
	
	/// <summary>
	/// Sets death, hides pause, raises UserHasCrashed and picks a death clip by the collider's
	/// name. The name is checked by substring or by equality, and the first matching branch wins,
	/// so a name with Chulk gets DeathAir. Unmatched names also push the grandparent one unit back
	/// in z. The continue panel follows after 1.5 s.
	/// </summary>
	public void crashCharacter( string collName )
	{
		
		if (PauseInsteadOfDeath)
		{
			Time.timeScale = 0;
			return;
		}
		
		
		death = 1;
		
		NGUITools.SetActive(pauseBtn, false);
		
		
        AudioSystem.PlaySound("Crash",0.8f, false, 0);
		AudioSystem.PlaySound("Voice_boyCrash",false,0);
		
		if(UserHasCrashed != null)
			UserHasCrashed();
		
		
        if ( collName.IndexOf("RoadBlockconstruction") > -1 || collName == "Build_Cleaner" || collName.IndexOf("FieldsBlock_Jump") > -1 || collName.IndexOf("FieldsBlock_JumpDuck") > -1 ) 
		{
             animation.CrossFade("Death2");
			 newCrashAnim.Emit(1);
			
			
		} else if ( collName.IndexOf("Trum") > -1 || collName.IndexOf("Coming") > -1 || collName ==  "TunnelTop" || collName ==  "BridgeTopCrash" || collName.IndexOf("Chulk") > -1 | collName.IndexOf("Crash") >-1)
		{
            animation.CrossFade("DeathAir");
			newCrashAnim.Emit(1);
			
        }
		else if (collName.IndexOf("PipeTube") > -1 || collName.IndexOf("Chulk") > -1 || collName ==  "lagguge" || collName == "RoadBlock" || collName.IndexOf("Arrow") > -1 || collName.IndexOf("RoadBlockPolice") > -1) 
		{
			// Inside the under-obstacle branch, only names that also contain ClosedUpDown get
			// Death1 and the crash particle.
			if (collName.IndexOf("ClosedUpDown") > -1) 
			{
			
			animation.CrossFade("Death1");
			newCrashAnim.Emit(1);
			
			}
			else
			{
			animation.CrossFade("DeathUnder");
			}
		} else if(collName == "wellCollider"){
			
			animation.CrossFade("deathByCroc");
			
		} else 
		{
			
			newCrashAnim.Emit(1);
			parentTransform.parent.position -= new Vector3(0.0f, 0.0f, 1.0f);
			
			animation.CrossFade("Death1");

		}
		
        StartCoroutine( checkAnimationStop() );
		
        iTween.ShakePosition(Camera.main.gameObject, new Vector3( 0.3f, 0.3f, 0.3f ),  0.3f);
		
    }
	
	/// <summary>
	/// Puts the wings, and for the scooter the magnet, back in the vehicle's positions and fades to
	/// its idle clip. An animType outside 0–4 changes nothing.
	/// </summary>
	public void resetAnimation(){
		
		
		if(animType == 1)
		{
				//scoot
			bikeMagnet.transform.localPosition = new Vector3(0,0.16f,0);
			Wings.transform.localPosition = new Vector3(0,-0.35f,0.35f);
			CharacterAnimation.CrossFade("idleScoot");
		}
		else if(animType == 0 || animType == 4)
		{
			Wings.transform.localPosition = new Vector3(0,-0.01f,0);
			CharacterAnimation.CrossFade("idle2");
		}
		else if(animType == 2)
		{
			Wings.transform.localPosition = new Vector3(0,-0.1f,0);
			CharacterAnimation.CrossFade("idleWheels");
		}
		else if(animType == 3)
		{
			Wings.transform.localPosition = new Vector3(0,-0.1f,0);
			CharacterAnimation.CrossFade("idleQuad");
		}
	}
	
        //Get Current Clip
        public string GetCurrentPlayingAnimationClip
        {
            get
            {
                // Returns the first playing state in the animation's enumeration order, or an
                // empty string when none is playing.
                foreach (AnimationState state in CharacterAnimation)
                {
                    if (CharacterAnimation.IsPlaying(state.name))
                        return state.name;
                }

                return string.Empty;
            }
        }
	
	/// <summary>
	/// Uses scaled time, so a slowed timeScale lengthens the 1.5 s wait in real time.
	/// </summary>
	private IEnumerator checkAnimationStop() 
	{
		yield return new WaitForSeconds(1.5f);
		
		if (  SceneControl == _sceneControl.game) 
		{
			HUD.showPanel_Continue();
		}
    }
	
	/// <summary>
	/// Costs heartsNeeded hearts, and each paid continue raises that price by one. For example,
	/// with 5 hearts and a price of 1, 4 remain and the next continue needs 2. On success the
	/// character revives in ghost mode with collisions off for 3 s and the police car rewinds.
	/// Otherwise a heart purchase starts through Transactions.LivePurchase.
	/// </summary>
	public void Continue()
	{
		
		int hearts = Mathf.RoundToInt(PlayerStatistics.getValue("User_Hearts"));
		if(hearts - HUD.heartsNeeded >= 0)
		{
			PlayerStatistics.updateValue("User_Hearts", false, hearts - HUD.heartsNeeded, false);
			NGUITools.SetActive(pauseBtn, true);
			HUD.hidePanel_Continue();
			HUD.stopContinueTimer();
			resetAnimation();
			
			characterCollisions = false;
			continued = 1;
			death = 0;
			HUD.heartsNeeded ++;
			WorldMovement.timeStopped = 0;
			MoveActions.Run = true;
			CharactersManipulation.GoGhost();
			
			StartCoroutine(turnCollisionOn(3f));
			StartCoroutine(rewindPoliceCar());
			
			GoogleAnalytics.LogPage("Heart Continues");
			AudioSystem.BikeVolume(0.7f);
		}else
		{
			Transactions.LivePurchase("com.obveno.ghost.5hearts");
			print("BUY SOME HEARTS");
			
		}
	}
	
	/// <summary>
	/// Unsubscribes first, so one ad completion causes at most one continue. Unlike Continue, it
	/// costs no hearts and leaves heartsNeeded unchanged.
	/// </summary>
	void ContinueAdFinished(bool ad_shown){
		print("Event Fired for AdsSystem_");
		AdsSystem.AdsSystem_VideoComplete -= ContinueAdFinished;

		if(ad_shown){
			PlayerStatistics.updateValue("Run_WatchedAd", 1, true);
			NGUITools.SetActive(pauseBtn, true);
			HUD.hidePanel_Continue();
			HUD.stopContinueTimer();
			resetAnimation();
			
			characterCollisions = false;
			continued = 1;
			death = 0;
 			WorldMovement.timeStopped = 0;
			CharactersManipulation.GoGhost();
			
			StartCoroutine(turnCollisionOn(3f));
			StartCoroutine(rewindPoliceCar());
			
			AudioSystem.BikeVolume(0.7f);
		}
	}
	
	/// <summary>
	/// The result arrives later through AdsSystem_VideoComplete, which ContinueAdFinished handles.
	/// </summary>
	public void ContinueFromAd()
	{
		HUD.stopContinueTimer();
		AdsSystem.showVideoAD();
		AdsSystem.AdsSystem_VideoComplete += ContinueAdFinished;
	}
	
	/// <summary>
	/// After 1 s, plays the catch animation with speed −1 and clears copCarClose, so Update eases
	/// the car back to its far position.
	/// </summary>
	private IEnumerator rewindPoliceCar()
	{
		yield return new WaitForSeconds(1f);
		policeCarAnimation["policeCatchingGhost"].time = 0f;
        policeCarAnimation["policeCatchingGhost"].speed = -1f;
        policeCarAnimation.Play("policeCatchingGhost");	
		copCarClose = false;
	}
	
	public void nitroUnGhost()
	{
		AudioSystem.stopNitro();
		continued = 1;
		characterCollisions = false;
		StartCoroutine(turnCollisionOn( 3f ));
	}
	
	/// <summary>
	/// Uses scaled time. Re-enabling collisions also ends ghost mode when a continue or nitro
	/// started it.
	/// </summary>
	private IEnumerator turnCollisionOn( float inSec = 3f ) 
	{
        yield return new WaitForSeconds(inSec);
        characterCollisions = true;
		if ( continued == 1 ) 
		{
			continued = 0;
			CharactersManipulation.unGhost();
			
		}
		
		print("From turnCollisionOn");
		BedbugCamCtrl.Defaults();
    }
	
	public void turnCollisionsOn(float inSec = 3f)
	{
		StartCoroutine(turnCollisionOn( inSec ) );
	}
	public void turnCollisionsOff()
	{
		characterCollisions = false;
	}
	
	/// <summary>
	/// Does not lower timeScale itself. Waiting timeScale scaled seconds takes about one real
	/// second: at 0.5, 0.5 scaled seconds pass in 1 s.
	/// </summary>
	private IEnumerator SlowMo() 
	{
        slowmo_Active = 1;
        yield return new WaitForSeconds(1f*Time.timeScale);
        Time.timeScale = 1f;
        slowmo_Active = 0;
    }

    public GameObject Rocket;
    public int fireJumpsLeft;
    public int animType;
    public GameObject GameLogic;
    public int armored;
    public float duckCounter;
    private int isAlwaysDucking;
	
	private Vector3 raycastCenter;
	
	private void OnDrawGizmos() 
	{
		if(!showGizmos)
			return;
	}
	
	/// <summary>
	/// Each subscription added here is removed in OnDisable and OnDestroy. Removing a handler that
	/// is not subscribed does nothing in C#, so running both is harmless.
	/// </summary>
	void OnEnable() 
	{
		EasyTouch.On_Swipe += FingerGestures_OnFingerSwipe;
		EasyTouch.On_SwipeEnd += FingerSwipe_Reset;
		EasyTouch.On_DoubleTap += FingerGestures_OnTap;
		EasyTouch.On_LongTapStart += FingerGestures_OnFingerLongPress;
		EasyTouch.On_LongTapEnd += FingerGestures_OnFingerUp;
	}

	void OnDestroy() 
	{
		EasyTouch.On_Swipe -= FingerGestures_OnFingerSwipe;
		EasyTouch.On_SwipeEnd -= FingerSwipe_Reset;
		EasyTouch.On_DoubleTap -= FingerGestures_OnTap;
		EasyTouch.On_LongTapStart -= FingerGestures_OnFingerLongPress;
		EasyTouch.On_LongTapEnd -= FingerGestures_OnFingerUp;
	}
	
	void OnDisable() 
	{
		EasyTouch.On_Swipe -= FingerGestures_OnFingerSwipe;
		EasyTouch.On_SwipeEnd -= FingerSwipe_Reset;
		EasyTouch.On_DoubleTap -= FingerGestures_OnTap;
		EasyTouch.On_LongTapStart -= FingerGestures_OnFingerLongPress;	
		EasyTouch.On_LongTapEnd -= FingerGestures_OnFingerUp;		
	}
	
	private void FingerGestures_OnTap(Gesture gesture)
	{
		
		// A double tap fires the ghost event only while the world moves, the player owns ghostings
		// and no headstart is running.
		if(WorldMovement.Speed > 0 && PlayerStatistics.getValue("User_Ghostings") > 0 && is_Headstarting == 0){
			GhostDoubleTaped();
		}
	}
	
	private void FingerGestures_OnFingerLongPress(Gesture gesture)
	{
		// Only requests a glide. Update starts it once the character is descending.
		is_gliding = 1;
		
	}
	
	private void FingerGestures_OnFingerUp(Gesture e)
	{
	   
		ReverseGlide();
		
	}
	
	
	
	/// <summary>
	/// Stops an active glide with the wings played backwards. It always resets gravity and the
	/// flag, so releasing before the glide starts cancels the request.
	/// </summary>
	private void ReverseGlide()
	{
		if ( is_gliding == 2 ) 
		{
			CharacterAnimation.Stop("idleScoot");
			CharacterAnimation.Stop("idle2");
			CharacterAnimation.Stop("idleHard");
			CharacterAnimation.Stop("idleWheels");
			CharacterAnimation.Stop("idleQuad");
			
			wingsAnimation["wingsAnimation"].speed = -1f;
			wingsAnimation.Play();
			BedbugCamCtrl.Defaults();
		}
		gravity = defaultGravity;
		is_gliding = 0;
	}
	
	private void FingerSwipe_Reset(Gesture g)
	{
		lastSwipe =  EasyTouch.SwipeType.None ;
	}
	
	//swiping controls for moving
	private EasyTouch.SwipeType lastSwipe = EasyTouch.SwipeType.None;
	
	void FingerGestures_OnFingerSwipe( Gesture gesture ) 
	{
		if ( death == 1 ) {
			return;
		}
		if (lastSwipe != EasyTouch.SwipeType.None)
			return;
		
		// Set before the stopped-world and tutorial checks, so a blocked swipe still uses up the
		// gesture.
		lastSwipe = gesture.swipe;
		
		if ( WorldMovement.timeStopped == 1f && SceneControl == _sceneControl.game ) 
		{
			return;
		}
		if ( SceneControl == _sceneControl.tutorial && TutorialMovement.SetMove == false ) 
		{
			return;
		}
		
		switch (gesture.swipe) {
		case EasyTouch.SwipeType.Up:
			if(is_Airplane == 1)
				goAirUp();
			else
				goUp();
		break;
		case EasyTouch.SwipeType.Down:
			if(is_Airplane == 1)
				goAirDown();
			else
				goDown();
		break;
		case EasyTouch.SwipeType.Left:
			if(is_Airplane == 1)
				goAirLeft();
			else
				goLeft();
		break;
		case EasyTouch.SwipeType.Right:
			if(is_Airplane == 1)
				goAirRight();
			else
				goRight();
		break;
		}
		
	}
	
	
	
	/// <summary>
	/// The rocket model is hidden after the half-second burn only when no rocket jumps are left.
	/// </summary>
	private IEnumerator fireParticleBurn()
	{
			frrrpSounds.Play("frrrp");
			
			fireParticle.enableEmission = true;
			
			yield return new WaitForSeconds(0.5f);
			
			fireParticle.enableEmission = false;
			
			if(fireJumpsLeft == 0){
				Rocket.SetActive(false);
			}
	}
	
	/// <summary>
	/// Shows the rocket model when the count goes up from zero or below, then updates the HUD
	/// counter.
	/// </summary>
	public void addRockets(int rocketNumber){
		
		
		if(fireJumpsLeft <= 0 ){
			Rocket.SetActive(true);
		}
			
		fireJumpsLeft += rocketNumber;
		HUD.rocketJumpsCount.text = fireJumpsLeft.ToString();
	}
	
	/// <summary>
	/// A normal jump uses up jumpsLeft: full force is jumpSpeed and half force is 8 / 1.5 ≈ 5.33
	/// with jumpSpeed 8. With no jumps left, a rocket gives jumpSpeed + 2 + Rocket_Level/3, so 11
	/// at level 3, and reduces both the run and stored rocket counts. Airplane mode is sent to
	/// goAirUp, and headstart or an active glide block the jump.
	/// </summary>
	public void goUp(bool halfForce = false)
	{
		if(is_Airplane == 1)
		{
			goAirUp();
			return;
		}
		
		if(is_Headstarting == 1)
			return;
		
		if(is_gliding == 2)
			return;
		
		if(jumpsLeft > 0)
		{
			is_jumping = 1;
			SmoothCameraAdvanced.Damping = 2f;
			
			int randomVoice = UnityEngine.Random.Range(1,6);
			AudioSystem.PlaySound("Voice_boyHooray" + randomVoice, 0.3f, false,0);
			jumpsLeft--;
		
			if ( animType != 2 && animType != 4 ) 
			{
				int randomJump = UnityEngine.Random.Range(1,6);
				CharacterAnimation.CrossFade("Jump" + randomJump);
			}
			else if(animType == 2)
			{
				int randomJump = UnityEngine.Random.Range(1,3);
				CharacterAnimation.CrossFade("WheelJump" + randomJump);
			}
			else if (animType == 4)
			{
				CharacterAnimation.CrossFade("Jump" + 1);
			}
		
			if ( halfForce == false ) 
			{
				moveDirection.y = this.jumpSpeed;
			} else 
			{
				moveDirection.y = this.jumpSpeed / 1.5f;
			}
		} else if ( fireJumpsLeft > 0 ) 
		{
			if(noRockets == true)
			{
				return;
			}
			
			AudioSystem.PlaySound("rocket2", false,0);
			
			if(SceneControl != _sceneControl.tutorial)
			{
				TutorialSystem.showTutorial("rockets");
			}
			PlayerStatistics.updateValue( "Run_RocketsUsed", 1, true );
			if(animType == 4)
			{
				CharacterAnimation.CrossFade("Jump" + 1);
			}else{
				CharacterAnimation.CrossFade("FireJump");
			}
			
			float extraPower = PlayerStatistics.getValue("Rocket_Level") / 3;
			
			moveDirection.y = (jumpSpeed+2f)+extraPower;
			fireJumpsLeft--;
			
			if(SceneControl == _sceneControl.game)
			{
				HUD.rocketJumpsCount.text = fireJumpsLeft.ToString();
			}
			
			if(PlayerStatistics.getValue("User_Rockets") > 0)
			{
				PlayerStatistics.updateValue("User_Rockets", -1f, true);
			}
			
			StartCoroutine(fireParticleBurn());
			
			PlayerStatistics.updateValue("Total_RocketJumps", 1f, true);
			PlayerStatistics.updateValue("Run_RocketJumps", 1f, true);
			
		}
		
		// Reached on every path that gets past the early returns, even when neither a jump nor a
		// rocket happened.
		is_ducking = 0;
	}
	
	/// <summary>
	/// Slams down at −2 × jumpSpeed and plays the vehicle's duck clip, rewound so it restarts. It
	/// starts the duck timer and lowers the crash tester to 3.2. It also re-arms one jump and
	/// clears falling, which makes the next touchdown count as a duck landing.
	/// </summary>
	public void goDown()
	{
		if(is_Airplane == 1)
		{
				goAirDown();
				return;
		}
		
		if(is_Headstarting == 1)
			return;
		
		if(is_gliding == 2)
			return;
		
		AudioSystem.PlaySound("whoosh2", false,0);
		
		moveDirection.y = -jumpSpeed*2f;
		
		SmoothCameraAdvanced.Damping = 5f;
		
		if ( animType == 1 ) 
		{
			CharacterAnimation.Rewind("DuckScoot");
			CharacterAnimation.CrossFade("DuckScoot");
		} else if ( animType == 0 ) 
		{
			int random = UnityEngine.Random.Range(1, 3);
			CharacterAnimation.Rewind("Duck" + random);
			CharacterAnimation.Play("Duck" + random);
		} else if ( animType == 2 ) 
		{
			CharacterAnimation.Rewind("WheelDuck");
			CharacterAnimation.CrossFade("WheelDuck");
		} else if ( animType == 3 ) 
		{
			CharacterAnimation.Rewind("DuckQuad");
			CharacterAnimation.CrossFade("DuckQuad");
		} else if (animType == 4 ) 
		{
			CharacterAnimation.Rewind("Duck2");
			CharacterAnimation.Play("Duck2");
		}
		
		
		
		ducked = new Vector3( 0, 0.4f, 0 );
		
		// cheker for bike test
		crashTester.localPosition = new Vector3(-8.18f, 3.2f, .36f);
		
		// Random.Range(2, 4) picks 2 or 3. An airborne duck always takes 3, which gives a camera
		// close-up unless another camera effect is set.
		int randDuck = UnityEngine.Random.Range(2, 4);
		if ( is_grounded == 0 ) 
		{
			randDuck = 3;
			SmoothCameraAdvanced.Damping = 10;
		}
		if ( randDuck == 3 && GameCoreLogic.CameraEffectSet == 0 ) 
		{
			BedbugCamCtrl.CloseUp();
		}
		jumpsLeft = 1;
		fireParticle.enableEmission = false;
		is_ducking = 1;
		is_falling = 0;
	}
	
	/// <summary>
	/// A bump: x tweens to the lane plus 1 in 0.2 s, then back to the lane in 0.4 s after a 0.1 s
	/// delay. Outside ghost mode, the first bump brings the police close unless nitro is on, and a
	/// bump while they are close starts the catch.
	/// </summary>
	private void goHitRight()
	{
		float hitPosition = lanes[ActiveLane]+1f;
		CharacterAnimation["HitRight"].speed = 1f;
        CharacterAnimation.CrossFade("HitRight");
		
		newCrashRight.Emit(1);
        PlayerStatistics.updateValue("Run_Bump", 1f, true);
        AudioSystem.PlaySound("Crash1",0.5f, false, 0);
		AudioSystem.PlaySound("Voice_boyOh", false, 0);
		
        iTween.MoveTo(thisGameObject, iTween.Hash("x", hitPosition, "time", 0.2f, "islocal", true));
        iTween.MoveTo(thisGameObject, iTween.Hash("x", lanes[ActiveLane], "time", 0.4f, "delay", 0.1f, "islocal", true));
		if ( is_Ghost == 1 ) 
		{
		
			return;
		}
        if ( copCarClose == false ) 
		{
			if ( is_nitroing == 0 ) 
			{
				copClosingIn();
			}
        } else 
		{
            copCatchingGhost();
        }
		print (PlayerStatistics.getValue("Run_Bump"));
	}
	
	/// <summary>
	/// Mirrors goHitRight with a leftward push. Here a first bump calls copClosingIn even during
	/// nitro, and copClosingIn then skips only the camera change.
	/// </summary>
	private void goHitLeft()
	{
		float hitPosition = lanes[ActiveLane]-1f;
		CharacterAnimation["HitLeft"].speed = 1f;
        CharacterAnimation.CrossFade("HitLeft");
		newCrashLeft.Emit(1);
        PlayerStatistics.updateValue("Run_Bump", 1f, true);
        AudioSystem.PlaySound("Crash1",0.5f, false, 0);
        AudioSystem.PlaySound("Voice_boyOh", false, 0);
        iTween.MoveTo(thisGameObject, iTween.Hash("x", hitPosition, "time", 0.2f, "islocal", true));
        iTween.MoveTo(thisGameObject, iTween.Hash("x", lanes[ActiveLane], "time", 0.4f, "delay", 0.1f, "islocal", true));
		if ( is_Ghost == 1 ) 
		{
			return;
		}
        if ( copCarClose == false ) 
		{
			copClosingIn();
        } else 
		{
            copCatchingGhost();
        }
		print (PlayerStatistics.getValue("Run_Bump"));
	}
	
	/// <summary>
	/// Every call starts its own 10 s copCloseCounter, and each one clears the close state and
	/// camera when it ends.
	/// </summary>
	private void copClosingIn()
	{
		AudioSystem.crankUpSiren(true);
		copCarClose = true;
		if ( is_nitroing == 0 ) 
		{
			GameCoreLogic.CameraEffectSet = 1;
			SmoothCameraAdvanced.Distance = new LimitedFloat( 5.0f, 0, 5.0f);
		}
		
		StartCoroutine(copCloseCounter());
	}
	
	
	private IEnumerator copCloseCounter(){
		
		yield return new WaitForSeconds(10f);
		
        copCarClose = false;
		AudioSystem.crankUpSiren(false);
		GameCoreLogic.CameraEffectSet = 0;
		BedbugCamCtrl.Defaults();
		
	}
	
	/// <summary>
	/// Special bike 4 turns a catch into another close-in.
	/// </summary>
	private void copCatchingGhost() 
	{
		if ( specialBike == 4 ) 
		{
			copClosingIn();
        } else 
		{
	        playerCopCrash.lookTrue = false;
			policeCarAnimation["policeCatchingGhost"].time = 0f;
	        policeCarAnimation["policeCatchingGhost"].speed = 1f;
	        policeCarAnimation.Play("policeCatchingGhost");
			copCarClose = false;
			
		}
	}
	
	/// <summary>
	/// A vehicle on the right diagonal ray turns the move into a bump. The lane tween takes 1.2 −
	/// Ghost_Reflexes/50 s, so level 6 gives 1.08 s, and the camera follows in 1.5 s. In the last
	/// lane the sounds still play but nothing moves.
	/// </summary>
	private void goRight()
	{
		if(is_Airplane == 1)
		{
				goAirRight();
				return;
		}
		
		if(is_Headstarting == 1)
			return;

		
		if(rightHit)
		{
			goHitRight();
			return;
		}
		
	    AudioSystem.PlaySound("whoosh2", false,0);
		AudioSystem.RevBike(0.8f,true);
		rewindComicSound();
		   
		float speedLevel = PlayerStatistics.getValue("Ghost_Reflexes");
		iTween.EaseType easeTypeChanged = iTween.EaseType.easeOutExpo;
        if (speedLevel >= 4)
             flashRight.Play();
        if (speedLevel == 6)
            flash.Play();
		if ( this.ActiveLane < this.lanes.Length - 1 ) 
		{
			prevLane = ActiveLane;
            ActiveLane++;
            is_falling = 0;
            iTween.Stop(thisGameObject);
            iTween.MoveTo(thisGameObject, iTween.Hash("x", this.lanes[this.ActiveLane], "time", 1.2f - speedLevel/50, "easetype", easeTypeChanged, "islocal", true));
			
            iTween.MoveTo(GameCamera, iTween.Hash("x", lanes[ActiveLane], "time", 1.5f, "easetype", easeTypeChanged, "islocal", true));
			
			// A sidestep above 0.3 on the ground hops at half jump speed. Its clip speed is 1 +
			// (Speed − 5) × 0.04, so Speed 30 gives 2.
			if ( characterTransform.position.y > 0.3f && is_grounded == 1 ) 
			{
				moveDirection.y = jumpSpeed / 2;
				CharacterAnimation["JumpSideRight"].speed = 1f + (WorldMovement.Speed-5f)*0.04f;
                CharacterAnimation.CrossFade("JumpSideRight");
			} else if ( closeCallHit == true ) 
			{
				CharacterAnimation.CrossFade("CloseRight");
				AudioSystem.PlaySound ("closeRight",0.3f,0.5f, false, 0);
				
			} else if ( CharacterAnimation.IsPlaying("Jump1") == false ) 
			{
				
				if ( animType == 1 ) 
				{
					int rand = UnityEngine.Random.Range(1, 3);
					print("right");
					CharacterAnimation.CrossFade("LeanRightScoot" + rand);
				} else if ( animType == 0 || animType == 4 ) 
				{
					CharacterAnimation.CrossFade("LeanRight1");
				} else if ( animType == 2 ) 
				{
					CharacterAnimation.CrossFade("WheelRight");
				} else if ( animType == 3 ) 
				{
					CharacterAnimation.CrossFade("QuadRight");
				}
				
			}
			// Random.Range(1, 5) gives 1–4, so half of all close calls slow time to 0.8. unPause
			// later restores it and reports the result.
			if ( closeCallHit )
			{
				int rn = UnityEngine.Random.Range(1, 5);
				if ( rn == 3 || rn == 2 ) 
				{
					Time.timeScale = 0.8f;
				}
				StartCoroutine(unPause());
				closeCallingRight = 1;
			}
		}
	}
	
	private void unlockSwipe(){
		
	}
	
	/// <summary>
	/// Mirrors goRight toward lane 0 and uses the left diagonal ray.
	/// </summary>
	private void goLeft()
	{
		if(is_Airplane == 1)
		{
				goAirLeft();
				return;
		}
		
		if(is_Headstarting == 1)
			return;
		
		if(leftHit)
		{
			goHitLeft();
			return;
		}
		
		 AudioSystem.PlaySound("whoosh2", false,0);
		 AudioSystem.RevBike(0.8f,true);
		 rewindComicSound();


		float speedLevel = PlayerStatistics.getValue("Ghost_Reflexes");
		iTween.EaseType easeTypeChanged = iTween.EaseType.easeOutExpo; 
        if (speedLevel >= 4)
            flashLeft.Play();
        if (speedLevel == 6)
            flash.Play();

        if ( this.ActiveLane > 0 ) 
		{
			prevLane = ActiveLane;
            ActiveLane--;
            is_falling = 0;
            iTween.Stop(thisGameObject);
            iTween.MoveTo(thisGameObject, iTween.Hash("x", lanes[this.ActiveLane], "time", 1.2f - speedLevel/50, "easetype", easeTypeChanged, "islocal", true));
			
            iTween.MoveTo(GameCamera, iTween.Hash("x", lanes[ActiveLane], "time", 1.5f, "easetype", easeTypeChanged, "islocal", true));
			
			if ( characterTransform.position.y > 0.3f && controller.isGrounded ) 
			{
				moveDirection.y = jumpSpeed / 2;
				CharacterAnimation["JumpSideLeft"].speed = 1f + (WorldMovement.Speed-5f)*0.04f;
                CharacterAnimation.CrossFade("JumpSideLeft");
			} else if ( closeCallHit == true ) 
			{
				CharacterAnimation.CrossFade("CloseLeft");
				AudioSystem.PlaySound ("closeLeft",0.3f,0.5f, false, 0);
			} else if ( CharacterAnimation.IsPlaying("Jump1") == false ) 
			{
				if ( animType == 1 ) 
				{
					int rand = UnityEngine.Random.Range(1, 3);
					CharacterAnimation.CrossFade("LeanLeftScoot" + rand);
				} else if ( animType == 0 || animType == 4 ) 
				{
					CharacterAnimation.CrossFade("LeanLeft1");
				} else if ( animType == 2 ) 
				{
					CharacterAnimation.CrossFade("WheelLeft");
				} else if ( animType == 3 ) 
				{
					CharacterAnimation.CrossFade("QuadLeft");
				}
				
			}
			if ( closeCallHit )
			{
				int rn = UnityEngine.Random.Range(1, 5);
				if ( rn == 3 || rn == 2 ) 
				{
					Time.timeScale = 0.8f;
				}
				StartCoroutine(unPause());
				closeCallingLeft = 1;
			}
		}
		
	}
	
	public int is_Airplane;
	public int is_Headstarting;
	/// <summary>
	/// Vertical lanes run from 0 to 2 with fixed bounds, so vertLanes needs at least three entries.
	/// </summary>
	private void goAirUp()
	{
		if(this.ActiveVertLane != 2){
			this.ActiveVertLane++;
			iTween.MoveTo(thisGameObjectChild, iTween.Hash("y", this.vertLanes[this.ActiveVertLane], "time", 0.5f, "easetype", "easeOutQuad", "islocal", true));
			
		}
	}
	
	private void goAirDown()
	{
		if(this.ActiveVertLane != 0){
			this.ActiveVertLane--;
			iTween.MoveTo(thisGameObjectChild, iTween.Hash("y", this.vertLanes[this.ActiveVertLane], "time", 0.5f, "easetype", "easeOutQuad", "islocal", true));
		}
	}
	
	/// <summary>
	/// The camera follows to newLane / 1.1, so a lane at x 2 puts the camera at about 1.82.
	/// </summary>
	private void goAirRight()
	{
		if ( this.ActiveLane < this.lanes.Length - 1 ) 
		{
			prevLane = ActiveLane;
            ActiveLane++;
            float newLane = lanes[ActiveLane];
            if (ActiveLane != 1)
            {
             newLane = lanes[ActiveLane];
            }
			if (!CharacterAnimation["AirplaneStart"].enabled) 
				CharacterAnimation.CrossFade("AirplaneRight");
			
            iTween.MoveTo(thisGameObject, iTween.Hash("x", newLane, "time", 0.5f, "easetype", "easeOutQuad", "islocal", true));
			
            iTween.MoveTo(GameCamera, iTween.Hash("x", newLane/1.1f, "time", 0.6f, "easetype", "easeOutQuad", "islocal", true));
		}
	}
	
	private void goAirLeft()
	{
		if ( this.ActiveLane > 0 ) 
		{
			prevLane = ActiveLane;
            ActiveLane--;
			float newLane = lanes[ActiveLane];
            if (ActiveLane != 1)
            {
             newLane = lanes[ActiveLane];
            }
			if (!CharacterAnimation["AirplaneStart"].enabled) 
				CharacterAnimation.CrossFade("AirplaneLeft");
			
            iTween.MoveTo(thisGameObject, iTween.Hash("x", newLane, "time", 0.5f, "easetype", "easeOutQuad", "islocal", true));
			
            iTween.MoveTo(GameCamera, iTween.Hash("x", newLane/1.1f, "time", 0.6f, "easetype", "easeOutQuad", "islocal", true));
		}
	}
	
	/// <summary>
	/// Centres the airplane on lane 1 and vertical lane 1.
	/// </summary>
	public void flyUp()
	{
		ActiveLane = 1;
		ActiveVertLane = 1;
		iTween.MoveTo(thisGameObjectChild, iTween.Hash("y", this.vertLanes[this.ActiveVertLane], "time", 0.5f, "easetype", "easeOutQuad", "islocal", true));
		iTween.MoveTo(thisGameObject, iTween.Hash("x", lanes[ActiveLane], "time", 0.5f, "easetype", "easeOutQuad", "islocal", true));
		iTween.MoveTo(GameCamera, iTween.Hash("x", lanes[ActiveLane], "time", 0.6f, "easetype", "easeOutQuad", "islocal", true));
	}
	
	/// <summary>
	/// Starting: a grounded character takes off at once, while an airborne one waits 0.5 s in
	/// delayAirAnim. The camera pulls back 5 units in z. Ending: time drops to 0.3 before
	/// UnfreezeTime, the camera comes forward, and goUp jumps only if is_Airplane has already been
	/// cleared; otherwise it climbs a vertical lane.
	/// </summary>
	public void returnToCenter(bool isStarting = true)
	{
		ActiveLane = 1;
		ActiveVertLane = 1;
		newPlanepoof.Emit(1);

		if(isStarting)
		{
			
			if (!controller.isGrounded) StartCoroutine(delayAirAnim());
				else {
					
					CharacterAnimation.Play("AirplaneStart");
					iTween.Stop(thisGameObject);

					iTween.MoveTo(thisGameObjectChild, iTween.Hash("y", this.vertLanes[this.ActiveVertLane], "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
					iTween.MoveTo(thisGameObject, iTween.Hash("x", this.lanes[this.ActiveLane], "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
					iTween.MoveTo(GameCamera, iTween.Hash("z", GameCamera.transform.localPosition.z - 5, "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
					
					GameCoreLogic.CameraEffectSet = 1;

					SmoothCameraAdvanced.Distance = new LimitedFloat(3.5f, 0, SmoothCameraAdvanced.Distance.Current);
					SmoothCameraAdvanced.Height = new LimitedFloat(2.5f, 0, SmoothCameraAdvanced.Height.Current);
					SmoothCameraAdvanced.Damping = 8;
				}
		}
		
		else
		{
			GameCoreLogic.CameraEffectSet = 0;

			iTween.MoveTo(thisGameObject, iTween.Hash("x", this.lanes[this.ActiveLane], "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
			Time.timeScale = 0.3f;
			UnfreezeTime.Now();
			iTween.MoveTo(GameCamera, iTween.Hash("z", GameCamera.transform.localPosition.z + 5, "time", 0.3f, "easetype", "easeOutQuad", "islocal", true));
			goUp();
		}
	}
    /// <summary>
    /// Performs the same take-off as the grounded branch, but with camera distance 2.5 and damping
    /// 5.
    /// </summary>
    private IEnumerator delayAirAnim() {
		yield return new WaitForSeconds(0.5f);
		CharacterAnimation.Play("AirplaneStart");
		
        iTween.Stop( thisGameObject );
        iTween.MoveTo(thisGameObjectChild, iTween.Hash("y", vertLanes[ActiveVertLane], "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
        iTween.MoveTo(thisGameObject, iTween.Hash("x", lanes[ActiveLane], "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
        iTween.MoveTo(GameCamera, iTween.Hash("z", GameCamera.transform.localPosition.z - 5, "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
        GameCoreLogic.CameraEffectSet = 1;

        SmoothCameraAdvanced.Distance = new LimitedFloat( 2.5f, 0, SmoothCameraAdvanced.Distance.Current );
        SmoothCameraAdvanced.Height = new LimitedFloat(2.5f, 0, SmoothCameraAdvanced.Height.Current );
        SmoothCameraAdvanced.Damping = 5;
    }
	/// <summary>
	/// Waits about half a real second before starting the time ramp, then 0.5 scaled seconds more.
	/// While the character is alive and ghostCloseCall has subscribers, it clears the close-call
	/// flags and raises ghostCloseCall, or notCloseCall when a hit happened during the call.
	/// </summary>
	private IEnumerator unPause()
	{
		yield return new WaitForSeconds(0.5f * Time.timeScale);
		unpause = 1;
		yield return new WaitForSeconds(0.5f);
		if ( death == 0 && ghostCloseCall != null ) 
		{
			closeCallingLeft = 0;
			closeCallingRight = 0;
			if ( notGoodCloseCall == 0 ) 
			{
				ghostCloseCall();
				notGoodCloseCall = 0;

			} else
			{
				notCloseCall();
				notGoodCloseCall = 0;
			
			}
		}
		
	}
	
	/// <summary>
	/// Keeps the object that the last Move touched. CheckLandBonuses reads it and its tag.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit)
	{	
		if(groundGO == null)
			groundGO = this.gameObject;
		
		groundGO = hit.gameObject;
		
		groundTag = groundGO.tag;
	}
	
	private void CheckLandBonuses()
	{
		
		// A substring search in the joined names, so a tag such as fields or desert counts as
		// plain ground and pays out any stored climb bonuses.
		string _groundTags = "roadsubsfieldsdesert";
		
			if (_groundTags.IndexOf(groundTag) > -1) 
			{
			   
				resetLandCounters();
			}
			
			
			if(groundGO.CompareTag("CarClimb"))
			{
				giveCarClimbBonus();
				
			}
			if(groundGO.CompareTag("AirClimb"))
			{
				giveAirClimbBonus();
				
			}
	}
	
	/// <summary>
	/// Clears both climb counters in the stats, then pays out any car or air bonus stored so far.
	/// </summary>
	private void resetLandCounters()
	{
		

		//jump car counter resetted
        PlayerStatistics.updateValue("Run_CarClimb", 0, false);
        PlayerStatistics.updateValue("Run_AirClimb", 0, false);
		
		//bonuses counted:
        if ( Carbonus > 0 ) 
		{
			countCarBonus();
        }
        if ( Airbonus > 0 ) 
		{
			countAirBonus();
		}
	}
	
	private void rewindComicSound()
	{
		if ( currentComicSoundAnimation != null ) 
		{
		}
	}
	
	/// <summary>
	/// Static, so the fire group in progress is shared by all instances. fireCoinsSum counts that
	/// group's coins.
	/// </summary>
	public static int activeFireGroupID;
	
	private int fireCoinsSum;
	
	/// <summary>
	/// World speed saved when a headstart begins and put back by endHeadstart.
	/// </summary>
	public float tempSpeed;

	public void startHeafStart()
	{
		StartCoroutine(headStart());
	}
	
	/// <summary>
	/// A timed headstart: the world stops, after 0.8 s and then 0.3 s more there are blasts, the
	/// controller grows to height 15 with collisions off, and the character rises to y 10 at speed
	/// 16. After 1 s more the speed becomes 85 and Headstart is reported. endHeadstart undoes these
	/// changes.
	/// </summary>
	private IEnumerator headStart()
	{
		newPlanepoof.Emit(1);
		
		is_Headstarting = 1;
		ActiveVertLane = 1;
		SmoothCameraAdvanced.Damping = 6;

		tempSpeed = WorldMovement.Speed;

		PlayerStatistics.updateValue("User_Headstarts", -1f, true);

		SmoothCameraAdvanced.Distance = new LimitedFloat( 7f, 0, SmoothCameraAdvanced.Distance.Current );

		ghostVehicle.enabled = false;
		NGUITools.SetActive(HSMissile, true);
		
		WorldMovement.Speed = 0;
		WorldMovement.timeStopped = 1f;
		
		CharacterAnimation.Play("headstart1");
		
		
		yield return new WaitForSeconds(0.8f);
		
		AudioSystem.PlaySound("rings", 1f, 1f, false, 0);
		
		headstartBlow.Emit(100);
		
		yield return new WaitForSeconds(0.3f);
		
		headstartBlow.Emit(100);
		
		controller.height = 15;
		controller.detectCollisions = false;
		
		iTween.MoveTo(thisGameObjectChild, iTween.Hash("y", 10, "time", 1.5f, "easetype", "easeOutQuad", "islocal", true));
		
		CharacterAnimation.Play("headstart2");
		
		WorldMovement.timeStopped = 0;
		WorldMovement.Speed = 16;
		
		yield return new WaitForSeconds(1f);
		
		AudioSystem.PlaySound("nitro", 1f, 1.5f, false, 0);
		
		headstartBlow.Emit(50);
		
		GameCoreLogic.CameraEffectSet = 1;

		SmoothCameraAdvanced.Distance = new LimitedFloat( 5f, 0, SmoothCameraAdvanced.Distance.Current );
		
		CharacterAnimation.Play("headstart3");
		
		WorldMovement.Speed = 85;
		
		if(GhostHitCollectibleString != null)
			GhostHitCollectibleString("Headstart");
	
	}
	
	/// <summary>
	/// Restores the saved speed, the vehicle and the controller height of 1.14 with collisions on,
	/// and jumps off the missile.
	/// </summary>
	public void endHeadstart(){
		
		
		is_Headstarting = 0;
		
		newPlanepoof.Emit(1);
		
		WorldMovement.Speed = tempSpeed;
		
		SmoothCameraAdvanced.Distance = new LimitedFloat( 4.5f, 0, SmoothCameraAdvanced.Distance.Current );
		GameCoreLogic.CameraEffectSet = 0;
		
		CharacterAnimation.Play("headstart3");
		
		ghostVehicle.enabled = true;
		NGUITools.SetActive(HSMissile, false);

		goUp();
		
		controller.detectCollisions = true;
		controller.height = 1.14f;
		
	}
	
	public MeshRenderer ghostVehicle;
	public GameObject HSMissile;
	
	public GameObject actorBody;
	public GameObject actorHead;
	public GameObject actorRocket;
	
	public GameObject budgerTires;
	
	public GameObject pauseBtn;
	
	public SkinnedMeshRenderer ghostMesh;
	
	public Transform crashTester;
	
	public int specialBike = 0;
	
	/// <summary>
	/// Puts the crash tester at the bike's height, 3.2 for bike 7 and 3.5 for the rest, and clears
	/// the latch so Update applies the always-duck setup again.
	/// </summary>
	public void resetCrashCollider()
	{
		
		if(specialBike != 7){	
			crashTester.localPosition = new Vector3(-8.18f, 3.5f, .36f);
			isAlwaysDucking = 0;
		}else {
			crashTester.localPosition = new Vector3(-8.18f, 3.2f, .36f);
			isAlwaysDucking = 0;
		}
	}
	
	public UILabel debug;
	/// <summary>
	/// Car-climb and air-climb landings in the current chain. Carbonus and Airbonus hold the points
	/// stored until the chain pays out.
	/// </summary>
	public int LandTimesCar;
	public int LandTimesAir;
	private int Carbonus;
	private int Airbonus;
}
