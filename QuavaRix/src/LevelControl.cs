/// <summary>
/// The states of a level's transport; recordProgress is none of ghostControler's scene states.
/// </summary>
public class LevelControl {

	public enum transportStates {
		recordProgress = 100
	}
}
