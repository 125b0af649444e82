/*
 * Forwards presses to the main camera's SettingsScreen, using this object's name as the button id.
 */
using UnityEngine;

public class SettingsScreenButton : MonoBehaviour {
  SettingsScreen ss;

  void Start() {
    this.ss = Camera.main.GetComponent<SettingsScreen>();
  }

  void OnPress(bool isDown) {
    // Only the press fires the handler, not the release.
    if (isDown) {
      this.ss.OnButtonPress(this.gameObject.name);  
    }
  }
}
