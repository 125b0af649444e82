using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// On the power globe: when the player picks it up, the globe shrinks away and is destroyed.
/// </summary>
public class PowerEffect : MonoBehaviour
{
	public float duration;
	
	public void Play()
	{
		HOTween.To( gameObject.transform, duration, new TweenParms().Prop( "localScale", Vector3.zero ).Ease(EaseType.EaseInQuint).OnComplete( OnComplete ) );
	}
	
	private void OnComplete()
	{
		Destroy( gameObject );
	}
}
