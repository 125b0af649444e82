/*
 * A click on this object, while the component is enabled, opens settings through the main camera's
 * MenuManager.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour {
  public Texture tex;
  MenuManager mm;

  void Start() {
    this.mm = Camera.main.GetComponent<MenuManager>();
  }

  void OnMouseDown() {
    if (enabled) {
      this.mm.OnSettingsSelect();
    }
  }
}
