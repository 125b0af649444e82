/*
 * Scrolls the material's texture offset linearly toward (xTarget, yTarget) over duration seconds,
 * restarting forever.
 */
using UnityEngine;
using Holoville.HOTween;

public class MenuBgd : MonoBehaviour {
	
	public float duration;
	public float xTarget;
	public float yTarget;
	
	void Start () 
	{
		HOTween.To(renderer.material, duration, new TweenParms().Prop ("mainTextureOffset", new Vector2(xTarget, yTarget)).Loops(-1, LoopType.Restart).Ease(EaseType.Linear));
	}
	
	
}
