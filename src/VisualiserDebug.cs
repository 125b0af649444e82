/*
 * Builds one cube per listener sample, one unit apart along x from origin. Each frame it tweens
 * each cube's height to its sample times gain.
 */
using UnityEngine;
using Holoville.HOTween;

public class VisualiserDebug : MonoBehaviour
{
	public VisualiserListener vl;
	public Vector3 origin;
	public float gain;
	private GameObject[] eq;
	private float[] samples;

    // Use this for initialization
    void Start ()
    {
        eq = new GameObject[vl.samples];
        Vector3 nextPos = origin;

        for(int i = 0; i < vl.samples; i++)
        {
            eq[i] = GameObject.CreatePrimitive( PrimitiveType.Cube );
            eq[i].transform.position = nextPos;
            nextPos += new Vector3(1,0,0);
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        // CurrentBuckets stays null until the listener's own Start has created it, hence the
        // check.
        samples = vl.CurrentBuckets;
		if( samples != null )
		{
            for(int i = 0; i < samples.Length; i++)
            {
                HOTween.To( eq[i].transform, 0.05f, new TweenParms().Prop( "localScale", new Vector3(1, samples[i] * gain, 1)  ) );
            }
		}
    }
}
