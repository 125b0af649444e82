/*
 * Over duration, shrinks and spins the object and tints it toward white. When the shrink
 * completes, it shakes the main camera, flashes it yellow, plays the tagged player's evo particle
 * effect in yellow and destroys itself.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class StoredPowerEffect : MonoBehaviour
{
	public float duration;
	
	// Use this for initialization
	void Start ()
	{
		HOTween.To( gameObject.transform, duration, new TweenParms().OnComplete( OnComplete ).Prop( "localScale", new Vector3(0, 0, 0) ).Ease(EaseType.EaseInQuint));
		// The plugin tweens the shader's _TintColor property rather than the material's main
		// color.
		HOTween.To( renderer.material, duration, new TweenParms().Prop( "color", 
			new PlugSetColor(Color.white).Property("_TintColor")).Ease(EaseType.EaseInExpo));
		HOTween.To( gameObject.transform, duration, new TweenParms().Prop( "eulerAngles", new Vector3(360, -360,270) ).Ease(EaseType.Linear));
	}
	
	// On complete, a burst of especial color
	private void OnComplete()
	{
		Camera.main.GetComponent<Shaker>().Shake();
		Camera.main.GetComponent<CameraFlash>().flashColor = Color.yellow;
		Camera.main.GetComponent<CameraFlash>().Flash();
		GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().evoEffect.startColor = Color.yellow;
		GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().evoEffect.Play();
		Destroy( gameObject );
	}
}
