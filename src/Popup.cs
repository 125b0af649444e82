/*
 * Shows a floating popup that picks its texture by PopupType, then drifts, rescales and fades out
 * over duration. The object destroys itself when the scale tween completes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Popup : MonoBehaviour {
  public float duration;
  public Vector3 destination;
  public Vector3 destScale;
  public Vector3 randomVariance;
  public Texture[] popupTextures;

  public void Animate(PopupType type) {
    // A POWER popup repeats its texture three times across; other popups are instead drawn at
    // double size.
    renderer.material.mainTextureScale = type == PopupType.POWER ? new Vector2(3,1) : Vector2.one;
    transform.localScale = type != PopupType.POWER ? transform.localScale * 2.0f : transform.localScale;
    renderer.material.SetTexture("_MainTex", popupTextures[(int)type]);

    // Each axis gets a random jitter within plus or minus randomVariance.
    float x = Random.Range(-randomVariance.x, randomVariance.x);
    float y = Random.Range(-randomVariance.y, randomVariance.y);
    float z = Random.Range(-randomVariance.z, randomVariance.z);
    Vector3 newDest = new Vector3(destination.x + x, destination.y + y, destination.z + z);

    // The true flag makes the move relative, so newDest is an offset from the spawn point.
    HOTween.To(transform, duration, new TweenParms()
      .Prop("position", newDest, true));

    // This tween is also relative, so destScale is added to the current scale.
    HOTween.To(transform, duration, new TweenParms()
      .Prop("localScale", destScale, true)
      .OnComplete(OnComplete));

    HOTween.To(renderer.material, duration, new TweenParms()
      .Prop("color", new Color(1,0,0,0))
      .Ease(EaseType.EaseInOutExpo));
  }

  void OnComplete() {
    Destroy(gameObject);
  }
}
