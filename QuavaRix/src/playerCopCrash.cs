/// <summary>
/// Whether the cops look at the crashed rider.
/// </summary>
public class playerCopCrash {

	public static bool lookTrue;
}
