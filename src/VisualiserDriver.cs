/*
 * Every framesPerPoll frames, averages the spectrum values above frequencyCutoff within a
 * fractional band of the buckets. It broadcasts that average times gain as OnFrequencyResponse to
 * each active listener object. AddListener creates the recipient list on first add, and
 * PurgeListeners empties it.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisualiserDriver : MonoBehaviour
{
	public VisualiserListener visualiserListener;
	public int framesPerPoll;
	public float frequencyCutoff;
	public float sampleLowRange;
	public float sampleHighRange;
	
	public List<GameObject> listeners;
	public float gain;
	
	private int counter;
	private float[] samples;

    // Use this for initialization
    void Start ()
    {
        counter = 0;
	}
    
    // Update is called once per frame
    void Update ()
    {
        counter++;
        
        if( counter >= framesPerPoll)
        {
            samples = visualiserListener.CurrentBuckets;
            // The band is given as fractions of the bucket count: with 64 buckets, 0.25 and 0.5
            // scan indices 16 through 31.
            int min = Mathf.RoundToInt( samples.Length * sampleLowRange );
            int max = Mathf.RoundToInt( samples.Length * sampleHighRange );
            
            float filteredSum = 0.0f;
            int count = 0;
            
            for(int i = min; i < max; i++)
            {
                if( samples[i] > frequencyCutoff )
                {
                    filteredSum += samples[i];
                    count++;
                }
            }
			
			// A positive sum means at least one value was added, so count is nonzero here; when
			// nothing passes the cutoff, no message is sent.
			if( filteredSum > 0.0f )
			{
				filteredSum /= count;
				
				if( listeners != null )
				{
					foreach(GameObject l in listeners)
					{            
						if( l != null && l.activeSelf )
						{
							// With RequireReceiver, Unity logs an error if nothing under l handles
							// the message.
							l.BroadcastMessage( "OnFrequencyResponse", filteredSum * gain, SendMessageOptions.RequireReceiver );
						}
					}
				}
			}
            counter = 0;
        }

    }
    
    public void AddListener( GameObject listener )
    {
		if( listeners == null )
		{
			listeners = new List<GameObject>();
		}
		
		listeners.Add(listener);
    }
    
    public void PurgeListeners()
    {
		if( listeners != null )
		{
        	listeners.Clear();
		}
    }
    
}
