/*
 * Animate slides the object along z to destZ over duration after a wait of pauseAmount seconds,
 * keeping its current x and y, with an elastic ease-in.
 */
using UnityEngine;
using Holoville.HOTween;

public class TitleTween : MonoBehaviour
{
	public float duration;
	public float destZ;
	public float pauseAmount;
	
    public void Animate()
    {
		HOTween.To( gameObject.transform, duration, new TweenParms().Delay(pauseAmount).Prop( "position", new Vector3(transform.position.x, transform.position.y, destZ ) )
			.Ease( EaseType.EaseInElastic, 2.0f ) );
    }
}
