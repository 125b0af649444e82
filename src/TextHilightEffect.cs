using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Flashes and/or pulses an NGUI label on Play; a Play made while flashing is ignored.
/// </summary>
public class TextHilightEffect : MonoBehaviour
{
	public bool flashEffect;					// Create a flash effect
	public bool scaleEffect;					// Create a scale effect
	public Color flashColor;					// Create a flash color
	public int numberOfFlashes;					// Create a number of flashes
	public float flashSpeed;					// Create a flash speed
	
	private bool isFlashing;					// If flashing
	private bool flash;							// If flashing on
	private float counter;						// A counter
	private int flashCount;						// Count the flashes
	private Color originalColor;				// Original color
	
	private Sequence scaleSequence;				// create a sequence for scale,
	private Vector3 originalScale;				// original scale,
	
	private UILabel label;						// reference text,
	
	// Use this for initialization
	void Start ()
	{
		// Get the label
		label = gameObject.GetComponent<UILabel>();
		originalScale = gameObject.transform.localScale;							// Apply the original scale
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( isFlashing )		// if is flashing ...
		{
			counter += Time.deltaTime;			// Count time
			// Each flashSpeed seconds toggles the highlight, and one flash is an on plus an off,
			// so 3 flashes at 0.1 s last about 0.6 s.
			if( counter >= flashSpeed )			// flash speed has past...
			{
				counter = 0.0f;					// reset counter
				flash = !flash;					// toggle the flash
				
				if( flash )						// if the toggle is on ...
				{
					flashCount++;
					label.color = flashColor;		// hilight text
				}
				else
					label.color = originalColor;	// return to original color
			}
			
		}
		
		// Stops only in an off phase, so the highlight is never left showing.
		if( isFlashing && flashCount >= numberOfFlashes && !flash )	// When the flash count reaches the flash number ...
		{
			isFlashing = false;							// Turn off flashing
			label.color = originalColor;				// back to the color saved at Play
		}
	}
	
	// External call to Play
	public void Play()
	{
		if( !isFlashing )				// If is not already flashing...
		{
			// Taken at each Play so the off phases restore the label's color from that moment.
			originalColor = label.color;// get original color
			flashCount = 0;				// reset the flash counter
			flash = false;				// set the flash off
			// With flashEffect false only the scale pulse runs, and Play can be called again at
			// once.
			isFlashing = flashEffect;	// and if flash

			if( scaleEffect )
			{
				// Create sequence anew at each Play, as HOTween.Kill() on a level restart kills any
				// kept one; the last one is killed first so only one pulse runs.
				if( scaleSequence != null ) scaleSequence.Kill();
				scaleSequence = new Sequence();												// Create a new tween sequence
				// Child tweens are paused so they run only through the sequence: up 60 units in x and y
				// over 0.08 s, then back over 0.08 s.
				scaleSequence.Append( HOTween.To( gameObject.transform, 0.08f, new TweenParms()	// Scale up with
					.Prop( "localScale", new Vector3(originalScale.x + 60, originalScale.y + 60, originalScale.z)).Pause() ) );
				scaleSequence.Append( HOTween.To( gameObject.transform, 0.08f, new TweenParms()	// Scale down with
					.Prop( "localScale", new Vector3(originalScale.x, originalScale.y, originalScale.z)).Pause() ) );
				scaleSequence.Play();	// Also make it scale if needed
			}
			
			counter = 0.0f;				// reset the counter (for flashing)
		}
	}
}
