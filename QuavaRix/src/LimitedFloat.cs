/// <summary>
/// A value kept between a minimum and a maximum.
/// </summary>
public class LimitedFloat {

	private float current;

	public LimitedFloat (float current, float min, float max) {
		this.current = current < min ? min : current > max ? max : current;
	}

	public float Current {
		get { return current; }
	}
}
