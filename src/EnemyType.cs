/// <summary>
/// How an enemy moves each turn; set from the tile value when the level loads.
/// </summary>
public enum EnemyType {
	STATIONARY,
	UP_MOVER,
	DOWN_MOVER,
	LEFT_MOVER,
	RIGHT_MOVER,
	PATH_MOVER
}
