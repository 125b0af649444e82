/*
 * Starts the looping end music and animates the Player. It runs a linear 6-second rotation to 360
 * degrees on x that repeats forever, and a slow relative drift of 90 units along z.
 */
using UnityEngine;
using Holoville.HOTween;

public class EndScreen : MonoBehaviour {

    private Player player;

    void Start() {

        MusicManager mm = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        mm.LoopTrack = true;
        mm.GoToAndPlay(6);

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        HOTween.To(player.transform,
            6f,
            new TweenParms()
            .Prop("eulerAngles", new Vector3(360, 0, 0))
            .Loops(-1)
            .Ease(EaseType.Linear)
        );

        // 8 * 60 makes the drift last 480 seconds. The true flag makes the target an offset from
        // the current position.
        HOTween.To(player.transform,
            8 * 60f,
            new TweenParms()
            .Prop("position", new Vector3(0, 0, 90), true)
            .Ease(EaseType.Linear)
        );
    }

    // Update is called once per frame
    void Update() {

    }

}
