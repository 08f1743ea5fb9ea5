// Stand-in for the EasyTouch gesture library: no touch screen here; the host raises gestures with EasyTouch.Raise.
using System;

public class EasyTouch
{
	public enum SwipeType
	{
		None, Left, Right, Up, Down
	}

	public static event Action<Gesture> On_Swipe;
	public static event Action<Gesture> On_SwipeEnd;
	public static event Action<Gesture> On_SimpleTap;
	public static event Action<Gesture> On_DoubleTap;
	public static event Action<Gesture> On_LongTapStart;
	public static event Action<Gesture> On_LongTapEnd;

	/// <summary>Host side: raises a gesture: "swipe" (with its direction, then the swipe's end), "tap", "doubletap", "longtapstart", "longtapend".</summary>
	public static void Raise(string gesture, SwipeType swipe = SwipeType.None)
	{
		Gesture g = new Gesture();
		g.swipe = swipe;
		UnityEngine.Engine.Guard("EasyTouch." + gesture, () => Raise(gesture, g));
	}

	static void Raise(string gesture, Gesture g)
	{
		switch (gesture)
		{
			case "swipe":
				if (On_Swipe != null) On_Swipe(g);
				if (On_SwipeEnd != null) On_SwipeEnd(g);
				break;
			case "tap":
				if (On_SimpleTap != null) On_SimpleTap(g);
				break;
			case "doubletap":
				if (On_DoubleTap != null) On_DoubleTap(g);
				break;
			case "longtapstart":
				if (On_LongTapStart != null) On_LongTapStart(g);
				break;
			case "longtapend":
				if (On_LongTapEnd != null) On_LongTapEnd(g);
				break;
		}
	}
}

public class Gesture
{
	public EasyTouch.SwipeType swipe;
}
