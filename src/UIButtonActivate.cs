using UnityEngine;

/// <summary>
/// Simple script that sets another game object's active state based on whether the object it's attached to is enabled.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		if (target != null)
		{
			// Always applies the fixed state on a click; it does not toggle.
			NGUITools.SetActive(target, state);
		}
	}
}
