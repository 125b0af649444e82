/*
 * Tints this object's material light blue on start and holds a public duration.
 */
using UnityEngine;

public class Ghost : MonoBehaviour {

	public int duration;
	
	void Start () {
		gameObject.renderer.material.color = new Color(0.5f,0.5f,1f);
	}
}
