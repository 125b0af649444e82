using UnityEngine;

public class StoredPower : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Pale yellow, with full red and green and half blue.
		gameObject.renderer.material.color = new Color(1f, 1f, 0.5f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
