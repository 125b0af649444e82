/*
 * Plays a one-shot pickup effect. Start grows the object, spins it once around x and scrolls its
 * texture. When the spin ends, the main camera flashes in the material's color and a popup chosen
 * by that color is spawned. The object then fades out and is destroyed.
 */
using UnityEngine;
using Holoville.HOTween;

public class StatusEffect : MonoBehaviour
{
	public float duration;
	public GameObject statusPopup;
	private GameObject popup;
	
	// Use this for initialization
	void Start ()
	{
		HOTween.To( transform, duration / 2.0f, new TweenParms().Prop( "localScale", new Vector3( 2, 2, 2 ) ) );
		// This spin's OnComplete drives the rest of the effect; with duration 2, the scale-up ends
		// at 1s and the spin and burst at 2s.
		HOTween.To( transform, duration, new TweenParms().Prop( "eulerAngles", new Vector3( 360, 0, 0 ), true ).OnComplete( OnComplete ) );
		HOTween.To( renderer.material, duration * 4.0f, new TweenParms().Prop( "mainTextureOffset", new Vector2( 0, 8 ), true ) );
	}
	
	// On complete, a burst of especial color
	private void OnComplete()
	{
		Camera.main.GetComponent<CameraFlash>().flashColor = renderer.material.color;
		Camera.main.GetComponent<CameraFlash>().Flash();
		popup = Instantiate( statusPopup, transform.position, Quaternion.identity ) as GameObject;
		// Only exact red, cyan, yellow or white pick a popup type; any other color spawns the
		// popup without animating it.
		if( renderer.material.color == Color.red ){ popup.GetComponent<Popup>().Animate( PopupType.HASTE ); }
		else if( renderer.material.color == Color.cyan ){ popup.GetComponent<Popup>().Animate( PopupType.GHOST ); }
		else if( renderer.material.color == Color.yellow){ popup.GetComponent<Popup>().Animate( PopupType.POWERUP ); }
		else if( renderer.material.color == Color.white){ popup.GetComponent<Popup>().Animate( PopupType.ANTIMATTER ); }
		
		HOTween.To( renderer.material, duration * 2.0f, new TweenParms().Prop( "color", new Color( 0, 0, 0, 0 ) ).Ease(EaseType.Linear) );
		// The destroy delay equals the fade time, so the object goes as it reaches full
		// transparency.
		Destroy( gameObject, duration * 2.0f );
	}
}
