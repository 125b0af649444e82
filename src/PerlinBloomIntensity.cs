/*
 * Each physics step sets bloom intensity to its starting value plus Perlin noise, roughly 0 to 1,
 * sampled at a random point.
 */
using UnityEngine;

public class PerlinBloomIntensity : MonoBehaviour {

	private BloomAndLensFlares balf;
	private float initialIntensity;
	
	void Start () 
	{
		balf = GetComponent<BloomAndLensFlares>();
		initialIntensity = balf.bloomIntensity;
	}
	
	void FixedUpdate () 
	{
		balf.bloomIntensity = initialIntensity + Mathf.PerlinNoise(Random.Range(0f,1f),Random.Range(0f,1f));
	}
}
