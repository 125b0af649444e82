/// <summary>
/// What a Shaker moves: every camera, its own object, or the main camera.
/// </summary>
public enum ShakeTarget {
	ALL_CAMERAS,
	GAMEOBJECT,
	MAIN_CAMERA
}
