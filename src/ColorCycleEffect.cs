/*
 * Tweens the material colour to colorEndpoint and back forever, taking cycleSpeed seconds per leg
 * and updating in FixedUpdate.
 */
using UnityEngine;
using Holoville.HOTween;

public class ColorCycleEffect : MonoBehaviour {

    public Color colorEndpoint;
    public float cycleSpeed;
    private void Start() {

        HOTween.To(gameObject.renderer.material, cycleSpeed, new TweenParms().Prop("color", colorEndpoint).Loops(-1, LoopType.Yoyo).UpdateType(UpdateType.FixedUpdate));

    }
}
