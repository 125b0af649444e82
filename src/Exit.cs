/*
 * Ends the level when the player enters this trigger. An antimatter player is killed instead. A
 * player who is not dying gets a sound, a power-up indicator and a white camera flash, is flagged
 * as teleporting, and is tweened upward while being stretched. When the half-second stretch ends
 * the camera flashes and shakes, and when the one-second rise ends the GameController's EndLevel
 * is called.
 */
using UnityEngine;
using Holoville.HOTween;

public class Exit : MonoBehaviour {

    private GameController gc;
    private Player playerRef;

    // Use this for initialization
    void Start() { 

        gc = GameObject.Find("GameManager").GetComponent<GameController>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Checks if enter is player, if so, end the level.
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other) {

        if (other.gameObject.tag == "Player") {

            // The antimatter check comes before the dying check, so an antimatter player is killed
            // here whether or not it is already dying.
            if (other.gameObject.GetComponent<Player>().IsAntimatter) {

                other.gameObject.GetComponent<Player>().Kill();

            } else if (!other.GetComponent<Player>().IsDying) {

                audio.Play();

                other.GetComponentInChildren<PowerUpIndicator>().OnPowerUp();
                Camera.main.GetComponent<CameraFlash>().flashColor = Color.white;
                Camera.main.GetComponent<CameraFlash>().Flash();

                playerRef = other.GetComponent<Player>();
                playerRef.isTeleporting = true;

                // Both tweens are relative: the player rises 30 units over 1 s, and its scale
                // gains 3 in y and nothing in x or z over 0.5 s.
                HOTween.To(other.gameObject.transform,
                    1f,
                    new TweenParms()
                    .Prop("position", new Vector3(0, 30, 0), true)
                    .OnComplete(OnComplete)
                );

                HOTween.To(other.gameObject.transform,
                    0.5f,
                    new TweenParms()
                    .Prop("localScale", new Vector3(0, 3, 0), true)
                    .OnComplete(OnStretchComplete)
                );

            }

        }

    }

    private void OnStretchComplete() {
        // This second flash only happens if the first has already finished, because Flash does
        // nothing while a flash is running.
        Camera.main.GetComponent<CameraFlash>().flashColor = Color.white;
        Camera.main.GetComponent<CameraFlash>().Flash();
        Camera.main.GetComponent<Shaker>().Shake();
    }

    private void OnComplete() {
        gc.EndLevel();
    }
}
