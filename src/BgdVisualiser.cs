/*
 * Shrinks this object's material texture tiling once at start. After rotateDelay seconds it spins
 * the object about the up axis by rotateSpeed degrees every frame.
 */
using UnityEngine;

public class BgdVisualiser : MonoBehaviour {

    public float rotateSpeed;
    public float rotateDelay;

    private Vector2 initalTexScale;
    private float counter;

	// Use this for initialization
	void Start () {

       initalTexScale = renderer.material.mainTextureScale;
       counter = 0f;

       OnFrequencyResponse(0.2f);
	
	}
	
	// Update is called once per frame
	void Update () {
	
        if (counter > rotateDelay)
            gameObject.transform.Rotate(Vector3.up * rotateSpeed);
        else
            counter += Time.deltaTime;
	}

    private void OnFrequencyResponse(float magnitude)
    {
        // The magnitude is scaled by 0.1, so the 0.2 passed from Start becomes 0.02 and the tiling
        // drops to one fiftieth of its initial value.
        magnitude *= 0.1f;
        renderer.material.mainTextureScale = initalTexScale * magnitude;
    }
}
