/*
 * Runs the settings screen and keeps its choices in PlayerPrefs. Start restores the checkboxes,
 * and RefreshPopupList fills the resolution list and then applies either the saved size or the
 * current one. Toggling fullscreen re-applies the resolution and rebuilds the list, because
 * windowed mode adds a portrait entry.
 */
using UnityEngine;
using Holoville.HOTween;

public class SettingsScreen : MonoBehaviour {
  public UIPopupList rezList;
  public UICheckbox fullscreen;
  public UICheckbox music;

  int[] currentRes;

  MusicManager mm;

  void Start() {
    GameObject mo = GameObject.Find("MusicManager");

    if (mo != null) {
      this.mm = mo.GetComponent<MusicManager>();
    }

    this.fullscreen.isChecked = PlayerPrefs.GetInt("fullscreen") == 1;

    if (this.mm != null) {
      // The music box is synced only when a MusicManager exists; a stored mute value of 0 means
      // checked.
      this.music.isChecked = PlayerPrefs.GetInt("mute") == 0;
    }

    this.RefreshPopupList();
  }

  private void RefreshPopupList() {
    Resolution[] rez = Screen.resolutions;
    var tmpList = new System.Collections.Generic.List<string>();

    foreach(Resolution r in rez) {
      // Heights below 768 are left out, so 1024x600 is skipped.
      if (r.height >= 768) {
        tmpList.Add((r.width+"x"+r.height));
      }
    }

    if (!fullscreen.isChecked) {
      // Only in windowed mode is the portrait size 768x1024 offered, placed first in the list.
      tmpList.Insert (0, "768x1024");
    }

    this.currentRes = new int[]{ PlayerPrefs.GetInt("screenWidth"), PlayerPrefs.GetInt("screenHeight") };
    // Without saved prefs the current screen size is selected; OnSelectionChange applies it.
    if (!PlayerPrefs.HasKey("screenWidth") || !PlayerPrefs.HasKey("screenHeight")) {
      this.currentRes = new int[]{ Screen.width, Screen.height };
    }
    this.rezList.selection = this.currentRes[0] + "x" + this.currentRes[1];
    this.rezList.items = tmpList;

    // Applies and saves the selection at once, so opening the screen or toggling fullscreen also
    // resets the resolution.
    this.OnSelectionChange();
  }

  public void OnMusicActivate() {
    if (this.mm != null) {
      // Unchecking the box mutes the music.
      this.mm.Mute = !this.music.isChecked;
      PlayerPrefs.SetInt("mute", (this.music.isChecked ? 0 : 1));
      PlayerPrefs.Save();
    }
  }

  public void OnFullscreenActivate() {
    Screen.SetResolution(this.currentRes[0], this.currentRes[1], this.fullscreen.isChecked);

    PlayerPrefs.SetInt("fullscreen", (this.fullscreen.isChecked ? 1 : 0));
    PlayerPrefs.Save();

    this.RefreshPopupList();
  }

  public void OnSelectionChange() {
    string newRes = this.rezList.selection;

    // For example, "1280x800" splits on 'x' into 1280 and 800.
    string[] parts = newRes.Split(new char[]{'x'});
    this.currentRes = new int[]{ System.Convert.ToInt32(parts[0]), System.Convert.ToInt32(parts[1]) };
    Screen.SetResolution(this.currentRes[0], this.currentRes[1], this.fullscreen.isChecked);

    PlayerPrefs.SetInt("screenWidth", this.currentRes[0]);
    PlayerPrefs.SetInt("screenHeight", this.currentRes[1]);
    PlayerPrefs.Save();
  }

  public void OnButtonPress(string name) {
    switch (name) {
      case "Menu Button":
        // All tweens are killed before the scene changes.
        HOTween.Kill();
        Application.LoadLevel("Menu");
        break;
      case "Credits Button":
        HOTween.Kill();
        Application.LoadLevel("Credits");
        break;
      case "Reset Button":
        break;
    }
  }
}
