/// <summary>
/// Whether a Shaker offsets position or rotation.
/// </summary>
public enum ShakeType {
	POSITION,
	ROTATION
}
