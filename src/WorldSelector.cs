/*
 * While Activated, a press asks the main camera's MenuManager to change world in direction. The
 * Activated setter also shows the state as white or dark gray.
 */
using UnityEngine;

public class WorldSelector : MonoBehaviour
{
	public int direction;
	private MenuManager mm;
	private bool activated;

	// Use this for initialization
	void Start ()
	{
		Activated = false;
		mm = Camera.mainCamera.GetComponent<MenuManager>();
	}
	
	void OnPress( bool isDown )
	{
		if( Activated && isDown )
		{
			mm.WorldChange( direction );
		}
	}
	
	// Getters and setters
	public bool Activated
	{
		get {return activated;}
		set
		{
			activated = value;
			
			if( activated )
				renderer.material.color = Color.white;
			else
				renderer.material.color = new Color(0.1f, 0.1f, 0.1f);
				
		}
	}
}
