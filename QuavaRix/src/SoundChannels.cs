/// <summary>
/// AudioSystem's sound channels.
/// </summary>
public enum SoundChannels {
	Sound1 = 0
}
