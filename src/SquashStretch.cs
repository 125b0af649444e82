/*
 * Builds two paused, replayable tween sequences in Start: one squashes the piece (narrower x,
 * longer z) and one stretches it (wider x, shorter z), each then easing back to scale one. Animate
 * rewinds and replays one of them. Player uses the vertical sequence for up and down steps and the
 * horizontal one for left and right.
 */
using UnityEngine;
using Holoville.HOTween;

public class SquashStretch : MonoBehaviour {
  public float duration;
  public float amount;

  Sequence vertSandS;
  Sequence horiSandS;

  void Start() {
    this.vertSandS = new Sequence();
    this.horiSandS = new Sequence();

    // Keeping the sequences alive after they complete lets Animate replay them.
    this.vertSandS.autoKillOnComplete = false;
    this.horiSandS.autoKillOnComplete = false;

    // With amount 0.2 the squash target is (0.8, 1, 1.2). Both sequences return to Vector3.one, so
    // the object is assumed to rest at unit scale.
    Tweener toSquash = HOTween.To(this.gameObject.transform, this.duration, new TweenParms()
      .Pause()
      .Prop("localScale", new Vector3(1.0f - this.amount, 1.0f, 1.0f + this.amount)));

    Tweener toNormal = HOTween.To(this.gameObject.transform, this.duration, new TweenParms()
      .Pause()
      .Prop("localScale", Vector3.one));

    Tweener toStretch = HOTween.To(this.gameObject.transform, this.duration, new TweenParms()
      .Pause()
      .Prop("localScale", new Vector3(1.0f + this.amount, 1.0f, 1.0f - this.amount)));

    Tweener toHoriNormal = HOTween.To(this.gameObject.transform, this.duration, new TweenParms()
      .Pause()
      .Prop("localScale", Vector3.one));

    this.vertSandS.Append(toSquash);
    this.vertSandS.Append(toNormal);

    this.horiSandS.Append(toStretch);
    this.horiSandS.Append(toHoriNormal);
  }

  public void Animate(bool vertical = false) {
    if (vertical) {
      // Rewinding cuts any running playback short and restarts the sequence from its first tween.
      this.vertSandS.Rewind();
      this.vertSandS.Play();
    }
    else {
      this.horiSandS.Rewind();
      this.horiSandS.Play();
    }
  }
}
