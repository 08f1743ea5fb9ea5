/// <summary>
/// Image format choice, with Tga numbered 0 and Jpg numbered 1.
/// </summary>
public enum IMGFormat
{
	Tga,
	Jpg
}
