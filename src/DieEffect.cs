/*
 * Plays a grow-and-fade death animation, then hands the object back to the GameController. Play
 * starts the timer and disables the collider, and each Update scales and fades over duration
 * seconds. At the end a Player triggers a restart, while anything else is reported as a killed
 * Enemy and destroyed.
 */
using UnityEngine;

public class DieEffect : MonoBehaviour {

    public float duration = 0.5f;
    public float expandSize = 3;

    private float effectTimer;
    private bool effectActive;
    private Vector3 initalScale;
    private Color initalColor;

    // Use this for initialization
    void Start() {

        initalScale = gameObject.transform.localScale;
        initalColor = gameObject.renderer.material.color;

    }

    // Update is called once per frame
    void Update() {

        if (effectActive) {

            // With duration 0.5 and expandSize 3, a unit-scale object at effectTimer 0.25 gets
            // scale 2.5 and alpha 0.5. Only initalScale.x is used, so all three axes take that
            // value.
            float newScale = initalScale.x + expandSize * (effectTimer / duration);
            float alpha = 1f - (effectTimer / duration);

            gameObject.transform.localScale = new Vector3(newScale, newScale, newScale);
            gameObject.renderer.material.color = new Color(initalColor.r * alpha, initalColor.g * alpha, initalColor.b * alpha, alpha);

            effectTimer += Time.deltaTime;

            if (effectTimer >= duration) {

                effectActive = false;

                // The tag picks the outcome: a Player gets isTeleporting cleared and the level
                // restarted, while any other object must carry an Enemy component.
                if (gameObject.tag == "Player") {
                    gameObject.GetComponent<Player>().isTeleporting = false;
                    GameObject.Find("GameManager").GetComponent<GameController>().levelFirstPlay = false;
                    GameObject.Find("GameManager").GetComponent<GameController>().Restart();
                } else {
                    GameObject.Find("GameManager").GetComponent<GameController>().KillEnemy(gameObject.GetComponent<Enemy>());
                    Destroy(gameObject);
                }

            }

        }

    }

    /// <summary>
    /// Fires the effect
    /// </summary>
    public void Play() {

        if (!effectActive) {
            effectTimer = 0;
            effectActive = true;
            collider.enabled = false;
        }

    }
}
