/*
 * Tints this object's material light red on start and holds a public duration.
 */
using UnityEngine;

public class Haste : MonoBehaviour {

	public int duration;
	
	void Start () {
		gameObject.renderer.material.color = new Color(1f,0.5f,0.5f);
	}
}
