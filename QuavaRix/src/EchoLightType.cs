/// <summary>
/// Light setup choices, numbered from OFF as 0 to FOUR_POINT as 3.
/// </summary>
public enum EchoLightType
{
	OFF,
	MAIN_DIRECTIONAL,
	MAIN_POINT,
	FOUR_POINT
}
