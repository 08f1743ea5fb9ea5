/// <summary>
/// Mouse input choices numbered in order: None, ScrollWheel, X, Y.
/// </summary>
public enum MouseCodeEnum
{
	None,
	ScrollWheel,
	X,
	Y
}
