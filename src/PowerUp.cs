/*
 * Plays its own audio when a non-ghost player enters its trigger.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
  void Start() { }

  void OnTriggerEnter(Collider other) {
    if (other.gameObject.tag == "Player" && !other.gameObject.GetComponent<Player>().IsGhost) {
      audio.Play();
    }
  }
}
