using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// No behaviour yet; Start is empty.
/// </summary>
public class CreditsButton : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
}
