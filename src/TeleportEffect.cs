/*
 * Animates a teleport in three linked steps. OnTeleport lifts the object 30 units and stretches
 * it. OnComplete snaps it above the destination and drops it back while restoring unit scale.
 * OnDropComplete clears the Player's teleporting flag.
 */
using UnityEngine;
using Holoville.HOTween;

public class TeleportEffect : MonoBehaviour
{
	public Vector3 destinationPosition;
	
	// Create the effect when teleported
	public void OnTeleport()
	{
		HOTween.To( gameObject.transform, 0.2f, new TweenParms().Prop( "position", new Vector3(0, 30, 0), true)
           .OnComplete( OnComplete ) );
		HOTween.To( gameObject.transform, 0.2f, new TweenParms().Prop( "localScale", new Vector3(0, 30, 0), true) );
	}
	
	// Move to end location when complete
     private void OnComplete()
     {
		 // Keeps the destination's x and z at height 30, so the drop tween only travels downward.
		 gameObject.transform.position = new Vector3( destinationPosition.x, 30, destinationPosition.z );
		 HOTween.To( gameObject.transform, 0.2f, new TweenParms().Prop( "position", destinationPosition )
           .OnComplete( OnDropComplete ) );
		HOTween.To( gameObject.transform, 0.2f, new TweenParms().Prop( "localScale", Vector3.one ) );
     }
	
	// Set the teleport lock to false
	private void OnDropComplete()
	{
 		GetComponent<Player>().isTeleporting = false;
	}
}
