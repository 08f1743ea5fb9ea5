/// <summary>
/// Five targets numbered 0 to 4: height, distance, PanX, PanY, Pivot.
/// </summary>
public enum TargetEnum
{
	Height,
	Distance,
	PanX,
	PanY,
	Pivot
}
