/// <summary>
/// One turn's input: a step in a direction, using a stored power, or waiting.
/// </summary>
public enum MoveType {
	UP,
	DOWN,
	LEFT,
	RIGHT,
	POWERUP,
	WAIT
}
