using UnityEngine;
using QuavaRix.StatsSystem;

/// <summary>
/// Moves the world root toward -z while the run is on and keeps the run's distance and score.
/// Distance is in score units (metres times the user level); Run_Distance is in metres.
/// </summary>
public class WorldMovement : MonoBehaviour {

	public static float StartSpeed = 20;
	/// <summary>The world's speed: 0 while it stands (before a run, crashed, paused), unless a VR street moves.</summary>
	public static float Speed { get { return timeStopped == 0 || TutorialMovement.SetMove ? speed : 0; } set { speed = value; } }
	public static float timeStopped = 1;
	public static float startTime;
	public static float Distance;
	public static int userLevel = 1;
	public static int AddedScore;
	public static bool DoNotSpeedUp;

	public Transform Character;

	private const float maxSpeed = 35;
	private const float speedUpPerSecond = 0.1f;

	private static float speed = StartSpeed;
	private Vector3 startPosition;
	private float metresNotCounted;

	void Awake () {
		startPosition = transform.position;
		// A level left in a ghost keeps its slower, steady speed in these statics; a new world starts afresh.
		Speed = StartSpeed;
		DoNotSpeedUp = false;
	}

	void Update () {
		if (timeStopped != 0) return;

		float metres = speed * Time.deltaTime;
		transform.position = transform.position - new Vector3(0, 0, metres);
		Distance += metres * userLevel;

		if (!DoNotSpeedUp && speed < maxSpeed)
		{
			speed = System.Math.Min(maxSpeed, speed + speedUpPerSecond * Time.deltaTime);
		}

		metresNotCounted += metres;
		int wholeMetres = Mathf.FloorToInt(metresNotCounted);
		if (wholeMetres > 0)
		{
			metresNotCounted -= wholeMetres;
			PlayerStatistics.updateValue("Run_Distance", wholeMetres, true);
			PlayerStatistics.updateValue("Total_Distance", wholeMetres, true);
			Statistics.KM_Driven = (int)PlayerStatistics.getValue("Run_Distance");
		}
		PlayerStatistics.updateValue("Run_Score", (int)(Distance + AddedScore));
	}

	public void reset () {
		Speed = StartSpeed;
		Distance = 0;
		AddedScore = 0;
		metresNotCounted = 0;
		timeStopped = 1;
		transform.position = startPosition;
	}
}
