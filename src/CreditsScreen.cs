using UnityEngine;
using Holoville.HOTween;

public class CreditsScreen : MonoBehaviour {

    // Use this for initialization
    void Start () {

        // Requires a "MusicManager" object in the scene, otherwise this throws.
        MusicManager mm = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        mm.LoopTrack = true;
        mm.GoToAndPlay(7);

    }
	
	// Update is called once per frame
	void Update () {
	
        if (Input.anyKeyDown) {
            // All running tweens are killed before the scene change so none keep targeting
            // destroyed objects.
            HOTween.Kill();
            Application.LoadLevel("Menu");
        }


	}
}
