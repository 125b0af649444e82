/*
 * Animate starts an endless linear spin of the Euler angles, each loop lasting ten seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class WorldIndicator : MonoBehaviour
{
	public void Animate ()
	{
		HOTween.To( gameObject.transform, 10.0f, new TweenParms().Loops(-1).Prop( "eulerAngles", new Vector3(360, -360,270) ).Ease(EaseType.Linear));
	}
}
