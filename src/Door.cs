using UnityEngine;

/// <summary>
/// Locks and unlocks itself each frame by comparing the player's evolution level with its power
/// level.
/// </summary>
public class Door : MonoBehaviour {

    /// <summary>
    /// Indexed by PowerLevel - 1, so each array needs at least five entries for levels 1 to 5.
    /// </summary>
    public Material[] powerMaterials; // POWER 1-5
    public Material[] unlockedPowerMaterials; // UNLOCKED POWER 1-5

    private int powerLevel;
    private Player playerRef;
    private bool locked;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

        if (playerRef == null) {
            // The player is looked up lazily because it may not exist yet when the door starts.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
                playerRef = player.GetComponent<Player>();
        } else {

            if (playerRef.evolutionLevel >= PowerLevel && Locked)
                Locked = false;
            else if (playerRef.evolutionLevel < PowerLevel && !Locked)
                Locked = true;
        }

    }

    /// <summary>
    /// Is the door locked?
    /// </summary>
    public bool Locked {

        get { return locked; }
        set {
            // The material only changes on a real state change, avoiding a reassignment every
            // frame.
            if (value != locked) {

                locked = value;

                if (locked)
                    renderer.material = powerMaterials[PowerLevel - 1];
                else
                    renderer.material = unlockedPowerMaterials[PowerLevel - 1];

            }

        }

    }

    /// <summary>
    /// The power level of the door, player needs this level of power to open the door. 1-5
    /// </summary>
    public int PowerLevel {

        get { return powerLevel; }
        set {
            if (value != powerLevel) {
                powerLevel = value;
                // A power level of 0 or below throws an index error here; setting the level always
                // locks the door and shows the locked material, until Update compares levels.
                locked = true;
                renderer.material = powerMaterials[powerLevel - 1];
            }

        }

    }

}
