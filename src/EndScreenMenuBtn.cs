using UnityEngine;

public class EndScreenMenuBtn : MonoBehaviour {

    /// <summary>
    /// Loads the main menu
    /// </summary>
    /// <param name="isDown"></param>
    private void OnPress(bool isDown) {
        // Fires on press down only, ignoring the release.
        if(isDown)
            Application.LoadLevel("Menu");
    }
}
