// Stand-ins for Unity's standard image effects, which the renderer applies to a camera's picture.
// Nothing is drawn here: each keeps only the settings the game's scripts read and write.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
	public float bloomIntensity;
}

/// <summary>
/// Inverts the camera's colours while enabled.
/// </summary>
public class NegativeEffect : MonoBehaviour
{
}
