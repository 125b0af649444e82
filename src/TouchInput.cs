using UnityEngine;

public class TouchInput : MonoBehaviour
{
	public GameController gc;
	
 	 private UIButton button;
    
    void Start ()
    {
        button = GetComponent<UIButton>();
    }
    
    
    /// <summary>
    /// Fires on release, and only while the button's collider is enabled; the object's name is the
    /// button id passed on.
    /// </summary>
    void OnPress( bool isDown )
    {
		// Check if button and button is active too
        if( !isDown && button != null && button.isEnabled )
        {
            gc.ButtonSelected( gameObject.name );
        }
    }
}
