/*
 * Computes the runner's movement each frame: a constant forward speed, a sideways pull toward the
 * chosen lane, and gravity that is weaker while gliding and falling. The jump, fall, glide and
 * grounded states live in static 0/1 integers, so every instance shares them, and events fire when
 * they change. goLeft, goRight and goUp only set targetLane or the vertical velocity, which Update
 * then uses. Collisions record the name of the ground for the landed event and make obstacles push
 * the runner one lane away.
 */
using UnityEngine;

public class MoveActions : MonoBehaviour {
	public bool showMoveSpeeds = false;
	public bool Change = false;
	public bool toLeft = false;
	public bool toRight = false;
	public bool isChangingLane = false;
	public float targetLane = 0;
	
	public static bool Run = false;
	public float[] Lanes;
	
	private Transform cachedTransform;
	
	public CharacterController Controller;
	private Vector3 moveDirection = Vector3.zero;
	
	/// <summary>
	/// These static flags hold only 0 or 1; the underscore properties below give read-only access
	/// to them.
	/// </summary>
	public static int is_jumping = 0;
	public static int is_sliding = 0;
	public static int is_gliding = 0;
	public static int is_falling = 0;
	public static int is_ducking = 0;
	public static int is_grounded = 0;
	public int slideSpeed = 7;
	public int SlideAttr = 1;
	public int jumpSpeed = 9;
	public int GlideAttr = 1;
	
	public static int Speed = 7;
	public static int gravity = 20;
	
	public int leftHit = 0;
	public int crashHit = 0;
	public int rightHit = 0;
	
	public int ActiveLane = 1;
	
	public static event System.Action<string> landed;
	public static event System.Action jumped;
	public static event System.Action falling;
	public static event System.Action<int> gliding;
	
	public static string groundOn;
	
	
	public bool _run {
		get { return Run; }
		set { Run = value; }
	}
	
	
	public int runningSpeed {
		get { return Speed; }
		set { Speed = value; }
	}
	
	public int Gravity {
		get { return gravity; }
		set { gravity = value; }
	}
	
	
	
	public int _grounded {
		get { return is_grounded; }
	}
	public int _jumping {
		get { return is_jumping; }
	}
	public int _gliding {
		get { return is_gliding; }
	}
	public int _falling {
		get { return is_falling; }
	}
	public int _ducking {
		get { return is_ducking; }
	}
	
	public int _sliding {
		get { return is_sliding; }
	}
	
	// Use this for initialization
	void Start () {
		if(Controller == null) {
			Controller = GetComponent<CharacterController>();
		}
		cachedTransform = Controller.transform;
		// Start replaces any Lanes set in the inspector, so ActiveLane 1 is the middle lane at x
		// 0.
		Lanes = new float[] {-3, 0, 3};
	}
	
	// Update is called once per frame
	void Update () {
		moveDirection.z = runningSpeed;
		
		// Within 0.01 of the target the sideways speed is not recomputed and keeps its last value.
		if(Mathf.Abs(targetLane - cachedTransform.position.x) > 0.01f) {
			moveDirection.x = MoveToPoint();
		} else {
			is_sliding = 0;
		}
		if(is_gliding == 1 && is_falling == 1) {
			// With Gravity 20 and GlideAttr 1, the downward pull drops to 10 per second.
			moveDirection.y -= ( Gravity / (GlideAttr+1)) * Time.deltaTime;
		} else {
			moveDirection.y -= Gravity * Time.deltaTime;
		}
		
		
		// is_falling is set here, so falling fires only once per descent until the runner is
		// grounded again.
		if(moveDirection.y < 0 && is_grounded == 0 && is_falling == 0) {
			if(falling != null) {
				falling();
			}
			is_falling = 1;
			is_jumping = 0;
		} else if (is_falling == 1 && is_grounded == 1) {
			is_falling = 0;
		}
		
		// landed fires only on the frame the runner touches ground, passing the last name stored
		// in groundOn.
		if(Controller.isGrounded && is_grounded == 0) {
			is_grounded = 1;
			if(landed != null) {
				landed(groundOn);
			}
						
			
		} else if(!Controller.isGrounded) {
			is_grounded = 0;
		}
		
	
	}
	
	private float MoveToPoint () {
		float moveToX = targetLane - cachedTransform.position.x;
		// The speed is proportional to the distance left, so 3 units with slideSpeed 7 gives 21
		// and it slows near the lane.
		return moveToX * slideSpeed;
	}
	
	private float getLeft () {
		// At lane 0 the index stays put, so calling this again returns the same edge lane.
		if(ActiveLane != 0){
			ActiveLane --;
		}
		return Lanes[ActiveLane]; 
	}
	
	private float getRight () {
		if(ActiveLane != Lanes.Length -1){
			ActiveLane ++;
		}
		return Lanes[ActiveLane]; 
	}
	
	private void goLeft () {
		is_sliding = 1;
		targetLane = getLeft();
	}
	
	private void goRight () {
		is_sliding = 1;
		targetLane = getRight();
	}
	
	private void goUp () {
		is_jumping = 1;
		// With jumpSpeed 9 and gravity 20, the vertical speed turns negative after 0.45 seconds
		// and the falling state begins.
		moveDirection.y = jumpSpeed;
		if(jumped != null) {
			jumped();
		}
	}
	
	private void goDown () {
		MonoBehaviour.print("goDown");
	}
	
	private void ReverseGlide () {
		MonoBehaviour.print("ReverseGlide");
	}



	void OnControllerColliderHit(ControllerColliderHit hit) {
		// A normal with y above 0.9 means a nearly flat surface underneath.
		if (hit.normal.y > 0.9f) {
			MoveActions.groundOn = hit.collider.gameObject.name;
		}
		
		
		if (hit.gameObject.layer == 8) { 
			crashHit = 0;
			rightHit = 0;
			leftHit = 0;
			float front = Vector3.Dot(cachedTransform.forward, hit.normal);
			// A normal nearly opposite the forward direction counts as a head-on crash; any other
			// angle is treated as a side hit.
			if (front < -0.9f) {
				crashHit = 1;
			} else {
				float side = Vector3.Dot(cachedTransform.right, hit.normal);
				// A negative value means the surface faces against the right vector, so the runner
				// shifts one lane left.
				if (side < 0) {
					rightHit = 1;
					targetLane = getLeft();
				}  else {
					leftHit = 1;
					targetLane = getRight();
				}
		
			}
			
		}
		
	}
}
