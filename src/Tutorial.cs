/*
 * Shows a tutorial picture that rises into place from below on Start. It leaves upward on any key
 * press or new touch and destroys itself once out. SetScreen picks the picture with one of the
 * index constants, and ExitScreen guards itself so only one exit tween runs.
 */
using UnityEngine;
using Holoville.HOTween;

public class Tutorial : MonoBehaviour
{
	public Texture[] tutorialScreens;
	
	// Indexes into tutorialScreens.
	public const int TUTORIAL_MOVE_KEYS = 0;
	public const int TUTORIAL_MOVE_iOS = 1;
	public const int TUTORIAL_REFLECT = 2;
	public const int TUTORIAL_RELOAD_KEYS = 3;
	public const int TUTORIAL_RELOAD_iOS = 4;
	public const int TUTORIAL_POWER_KEYS = 5;
	public const int TUTORIAL_POWER_iOS = 6;
	
	private bool isExiting;
	
	/// <summary>
	/// Each read builds a fresh vector, and the private setter does nothing, so these act as fixed
	/// positions.
	/// </summary>
	public static Vector3 POSITION_LEFT
	{
		get{ return new Vector3(-5.27f, 1.53f, -4.1f); }
		private set{}
	}
	
	public static Vector3 POSITION_RIGHT
	{
		get{ return new Vector3(4.23f, 1.53f, -4.1f); }
		private set{}
	}
	// Use this for initialization
	void Start ()
	{
		Vector3 destinationPosition = transform.position;
		// The position set in the scene is saved as the tween target before the object is moved
		// off-screen.
		transform.position = new Vector3( 0, -50, 0 );
		HOTween.To( transform, 0.3f, new TweenParms().Prop( "position", destinationPosition ) );
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Input.anyKeyDown )
		{
			ExitScreen();
		}
		
		if( Input.touches.Length > 0 )
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				ExitScreen();
			}
		}
	}
	
	public void SetScreen( int screenIndex )
	{
		renderer.material.mainTexture = tutorialScreens[ screenIndex ];
	}
	
	public void ExitScreen()
	{
		// Only the first call leaves; presses during the exit tween are ignored.
		if( isExiting ) return;
		isExiting = true;
		HOTween.To( transform, 0.3f, new TweenParms().Prop( "position",
			new Vector3( 0, 30, 0 ), true ).OnComplete( CleanUp ) );
	}
	
	private void CleanUp()
	{
		Destroy( gameObject );
	}
}
