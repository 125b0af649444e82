/*
 * Stretches y scale to each OnFrequencyResponse value and snaps the scale back to one every fifth
 * frame.
 */
using UnityEngine;

public class ScaleFrequency : MonoBehaviour {
  int counter;

  void Start () {
    counter = 0;
  }

  void Update() {
    counter++;

    if (counter == 5) {
      counter = 0;
      transform.localScale = Vector3.one;
    }
  }

  void OnFrequencyResponse(float val) {
    transform.localScale = new Vector3(1, val, 1);
  }
}
