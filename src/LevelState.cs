/// <summary>
/// Progress of one level; PlayerPrefs store these values as ints under "world_level".
/// </summary>
public enum LevelState {
	LOCKED = 0,
	UNLOCKED = 1,
	PLAYED = 2
}
