using UnityEngine;

public class VisualiserListener : MonoBehaviour
{
	public int channel;
    public int samples;
	public FFTWindow window;
	
	public float[] CurrentBuckets
	{
		get; private set;
	}

    // Use this for initialization
    void Start ()
    {
        // The length is the FFT size, which Unity requires to be a power of two from 64 to 8192.
        CurrentBuckets = new float[samples];

	}
    
    // Update is called once per frame
    void Update ()
    {
		// Refills the same array each frame, so readers holding it see live data.
		AudioListener.GetSpectrumData( CurrentBuckets, channel, window );
	}
}
