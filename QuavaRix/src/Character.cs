/// <summary>
/// Names ten characters, numbered 0 to 9 in their declared order.
/// </summary>
public enum Character
{
	Ghost,
	Voodoo,
	Veil,
	Citty,
	KidWolf,
	Shadow,
	Bullet,
	Cutlass,
	Wheels,
	SquidBoy
}
