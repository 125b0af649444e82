/*
 * Stretches the object's height by the last OnFrequencyResponse value for one frame, then restores
 * unit scale on the next Update unless another response arrives.
 */
using UnityEngine;

public class wallVisualiser : MonoBehaviour
{
	private bool eqUpdate;
	private float magnitude;
	
	// Update is called once per frame
	void Update ()
	{
		if( eqUpdate )
		{
			transform.localScale = new Vector3(1f, 1f + magnitude, 1f);
			eqUpdate = false;
		}
		else
		{
			transform.localScale = Vector3.one;
		}

	}
	
	private void OnFrequencyResponse( float sample )
	{
		magnitude = sample;
		eqUpdate = true;
	}
}
