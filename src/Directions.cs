/// <summary>
/// Heading of a moving enemy: NORTH is +z, EAST is +x.
/// </summary>
public enum Directions {
	NORTH,
	SOUTH,
	EAST,
	WEST
}
