/*
 * Flashes the main camera's background by toggling it between flashColor and its previous colour
 * every flashSpeed seconds, hiding hideItems until numberOfFlashes flashes have finished.
 */
using UnityEngine;
using Holoville.HOTween;

public class CameraFlash : MonoBehaviour {

    public Color flashColor;
    public int numberOfFlashes;
    public float flashSpeed;
    public GameObject[] hideItems; // The hud, MUST BE IN UI CAMERA CULLING MASK

    private bool isFlashing;
    private bool flash;
    private float counter;
    private int flashCount;
    private Color originalColor;

	// Update is called once per frame
	void Update () {
	
        if (isFlashing) {

            counter += Time.deltaTime;

            if (counter >= flashSpeed) {

                counter = 0f;
                flash = !flash;

                if (flash) {
                    flashCount++;
                    // The background is captured at each flash-on, so a colour changed between
                    // flashes is the one restored at the next flash-off.
                    originalColor = Camera.main.backgroundColor;
                    Camera.main.backgroundColor = flashColor;
                } else {
                    Camera.main.backgroundColor = originalColor;
                }

            }

        }


        // Completion is checked only while the flash is off, so the last flash has always been
        // reverted before hideItems are shown again.
        if (flashCount == numberOfFlashes && !flash) {

            isFlashing = false;
            foreach (GameObject go in hideItems)
                go.SetActive(true);

        }
	}

    /// <summary>
    /// Fires the flash effect
    /// </summary>
    public void Flash() {

        // Calls made while a flash runs are ignored. A new sequence starts in the off state, so
        // the first colour change comes flashSpeed seconds after the call.
        if (!isFlashing) {
            counter = 0;
            flashCount = 0;
            flash = false;
            isFlashing = true;
            foreach (GameObject go in hideItems)
                go.SetActive(false);
        }

    }
}
