/*
 * Tweens this object's material color to transparent red and its scale to 1.3 over duration
 * seconds, and destroys the object when the color tween finishes.
 */
using UnityEngine;
using Holoville.HOTween;

public class HasteAfterImageEffect : MonoBehaviour {
	
	public float duration;
	
	void Start () 
	{
		HOTween.To(renderer.material, duration, new TweenParms().Prop ("color", new Color(1f,0,0,0)).OnComplete(OnComplete));
		HOTween.To(transform, duration, new TweenParms().Prop ("localScale", new Vector3(1.3f, 1.3f, 1.3f)));
	}
	
	void OnComplete()
	{
		if(this.gameObject!=null)
		{
			Destroy(gameObject);
		}	
	}
}
