/// <summary>
/// Names the bike kinds, numbered from zero in their declared order.
/// </summary>
public enum Bike
{
	BaseBike,
	VespaBike,
	TigerBike,
	ScooterBike,
	HarleyBike,
	GhostBike,
	WheelChair,
	Quad
}
