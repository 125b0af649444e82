using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class PickupEffect : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		HOTween.To (gameObject.transform, 0.5f, new TweenParms ()
			            .OnComplete(OnEffectComplete)
						.Prop ("localScale", new Vector3(0.1f,80,0.1f )));
		// Fades to transparent white through the "_Color" shader property alongside the stretch;
		// the scale tween's callback destroys the object.
		HOTween.To(gameObject.renderer.material, 0.5f, new TweenParms().Prop("color", new PlugSetColor(new Color(1,1,1,0)).Property("_Color")));
	}
	
	private void OnEffectComplete()
	{
		// The material read in Start is this object's own copy, so it goes with the object.
		Destroy(gameObject.renderer.material);
		Destroy(gameObject);
	}

}
