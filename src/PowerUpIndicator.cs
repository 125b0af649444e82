/*
 * On OnPowerUp, flashes this material toward the player's colour at 0.7 alpha and then to fully
 * transparent. Each half of the flash takes half of duration, and the sequence removes itself once
 * it finishes.
 */
using UnityEngine;
using Holoville.HOTween;

public class PowerUpIndicator : MonoBehaviour {
  public float duration;

  public void OnPowerUp() {
    // The colour is read from the Player-tagged object's material at the moment of the call.
    GameObject player = GameObject.FindGameObjectWithTag("Player");
    Sequence newSequence = new Sequence();
    newSequence.autoKillOnComplete = true;
    
    newSequence.Append(HOTween.To (renderer.material, duration/2, new TweenParms()
      .Prop("color", new Color(player.renderer.material.color.r, player.renderer.material.color.g, player.renderer.material.color.b, 0.7f))));

    newSequence.Append(HOTween.To (renderer.material, duration/2, new TweenParms()
      .Prop("color", new Color(player.renderer.material.color.r, player.renderer.material.color.g, player.renderer.material.color.b, 0.0f))));

    newSequence.Play();
  }
}
