/*
 * Moves an enemy one grid step at a time and resolves what it runs into. Move is called from
 * outside for each step: it records startPos, computes dest from currentDir, and FixedUpdate lerps
 * there. OnTriggerEnter undoes the step on walls and stronger doors, turns the enemy according to
 * its Type, kills weaker players or enemies, and relocates it through activated teleporters. Level
 * sets the colour that Kill reuses for the camera flash and particles before DieEffect removes the
 * object.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    public float moveDistance;
    public float speed;
    public AudioClip dieSFX;

    private int level;
    private Color currentColor;
    private SquashStretch moveAnim;

    public Directions currentDir;
    private bool isMoving;
    private Vector3 dest;
    private Vector3 startPos;

    private float lerpCounter;

    
    // Use this for initialization
    void Start() {

        // Move calls Animate on this for every non-stationary enemy, so such enemies need a
        // SquashStretch attached.
        moveAnim = gameObject.GetComponent<SquashStretch>();

        // Type must be assigned before Start runs. A STATIONARY enemy matches no case and keeps
        // whatever currentDir already holds.
        switch (Type) {
            case EnemyType.LEFT_MOVER:
                currentDir = Directions.WEST;
                break;
            case EnemyType.RIGHT_MOVER:
                currentDir = Directions.EAST;
                break;
            case EnemyType.UP_MOVER:
                currentDir = Directions.NORTH;
                break;
            case EnemyType.DOWN_MOVER:
                currentDir = Directions.SOUTH;
                break;
            case EnemyType.PATH_MOVER:
                currentDir = Directions.EAST;
                break;
            
        }

    }

    // Update is called once per frame
    void FixedUpdate() {

        if (IsMoving) {

            // lerpCounter restarts at 0 in Move and the factor is lerpCounter * speed, so with
            // speed 4 a step takes 0.25 s. Lerp clamps the factor at 1, which puts the position
            // exactly on dest and lets the equality check end the move.
            lerpCounter += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, dest, lerpCounter * speed);

            if (transform.position == dest) {
                IsMoving = false;
            }

        }

    }

    /// <summary>
    /// Tags are tested in the order Wall, Player or Enemy, Teleport, Door, and only the first match
    /// is handled.
    /// </summary>
    void OnTriggerEnter(Collider other) {

        // Hit a wall
        if (other.gameObject.tag == "Wall") {

            isMoving = false;
            // Snapping back to startPos cancels the step in progress, and clearing isMoving stops
            // FixedUpdate from pulling the enemy forward again.
            transform.position = startPos;

            switch (Type) {
                case EnemyType.UP_MOVER:
                case EnemyType.DOWN_MOVER:
                    // Vertical movers flip between NORTH and SOUTH, and horizontal movers between
                    // EAST and WEST. A direction outside the pair becomes NORTH or EAST.
                    currentDir = currentDir == Directions.NORTH ? Directions.SOUTH : Directions.NORTH;
                    break;
                case EnemyType.LEFT_MOVER:
                case EnemyType.RIGHT_MOVER:
                    currentDir = currentDir == Directions.EAST ? Directions.WEST : Directions.EAST;
                    break;
                case EnemyType.PATH_MOVER:

                    // Path movers turn clockwise on each wall hit: EAST, SOUTH, WEST, NORTH, then
                    // EAST again.
                    switch (currentDir) {
                        case Directions.EAST:
                            currentDir = Directions.SOUTH;
                            break;
                        case Directions.SOUTH:
                            currentDir = Directions.WEST;
                            break;
                        case Directions.WEST:
                            currentDir = Directions.NORTH;
                            break;
                        case Directions.NORTH:
                            currentDir = Directions.EAST;
                            break;
                    }

                    break;
            }



            // Hit something that can be killed
        } else if (other.gameObject.tag == "Player" || other.gameObject.tag == "Enemy") {

            if (other.gameObject.tag == "Player") {
                // A player dies only when its evolutionLevel is strictly below this enemy's Level
                // and it is neither a ghost nor already dying. Equal levels leave both alive.
                if (other.gameObject.GetComponent<Player>().evolutionLevel < Level && !other.gameObject.GetComponent<Player>().IsGhost && !other.gameObject.GetComponent<Player>().IsDying) {
                    other.gameObject.GetComponent<Player>().Kill();
                }
            } else {
                // Another enemy is killed only when its Level is strictly lower than this one's.
                if(other.gameObject.GetComponent<Enemy>().Level < Level)
                    other.gameObject.GetComponent<Enemy>().Kill();
            }

            // Hit a teleporter
        } else if (other.gameObject.tag == "Teleport") {

            // Tell renderers to hide
            gameObject.BroadcastMessage("OnTeleport", SendMessageOptions.DontRequireReceiver); 

            // Renderers are told to hide on every teleporter hit, but the enemy only moves when
            // the teleporter is Activated. Both this teleporter and its Endpoint are then marked
            // as cooling down.
            if (other.GetComponent<Teleport>().Activated) {

                other.GetComponent<Teleport>().Endpoint.IsCoolingDown = true;
                other.GetComponent<Teleport>().IsCoolingDown = true;
                isMoving = false;

                Vector3 pos = other.GetComponent<Teleport>().Endpoint.gameObject.transform.position;
                // The enemy lands on the endpoint's x and z with y forced to 0. Because isMoving
                // is cleared, the unfinished lerp does not drag it back toward dest.
                gameObject.transform.position = new Vector3(pos.x,0,pos.z);

            }

            // Hit a door
        } else if (other.gameObject.tag == "Door" && other.gameObject.GetComponent<Door>().PowerLevel > Level) {

            // This runs only when the door's PowerLevel is above the enemy's Level. The step is
            // undone as with a wall, but the direction is left unchanged.
            isMoving = false;
            transform.position = startPos;

        }

    }

    public void Move(MoveType m) {

        // Each call restarts interpolation from the current position, even if the previous step
        // has not reached dest.
        startPos = transform.position;
        lerpCounter = 0;

        switch (currentDir) {

            // UP
            case Directions.NORTH:

                // Vertical steps call Animate(true) and horizontal steps call Animate(), and
                // stationary enemies skip the animation.
                if (Type != EnemyType.STATIONARY)
                    moveAnim.Animate(true);

                // NORTH and SOUTH move moveDistance along z, EAST and WEST along x, and y is kept
                // in every case.
                dest = new Vector3(transform.position.x, transform.position.y, transform.position.z + moveDistance);
                break;
            // DOWN
            case Directions.SOUTH:

                if (Type != EnemyType.STATIONARY)
                    moveAnim.Animate(true);

                dest = new Vector3(transform.position.x, transform.position.y, transform.position.z - moveDistance);
                break;
            // LEFT
            case Directions.WEST:

                if (Type != EnemyType.STATIONARY)
                    moveAnim.Animate();

                dest = new Vector3(transform.position.x - moveDistance, transform.position.y, transform.position.z);
                break;
            // RIGHT
            case Directions.EAST:

                if (Type != EnemyType.STATIONARY)
                    moveAnim.Animate();

                dest = new Vector3(transform.position.x + moveDistance, transform.position.y, transform.position.z);
                break;
        }

        // A STATIONARY enemy still gets a dest but never starts moving toward it.
        IsMoving = Type != EnemyType.STATIONARY;

    }

    /// <summary>
    /// Kill the enemy
    /// </summary>
    public void Kill() {

        // Play sound
        audio.clip = dieSFX;
        audio.Play();

        // Camera Flash
        Camera.main.GetComponent<CameraFlash>().flashColor = currentColor;
        // Flash ignores the call while a flash is already running, but the new flashColor is still
        // used at that flash's next toggle.
        Camera.main.GetComponent<CameraFlash>().Flash();

        // Particle effect
        GetComponent<ParticleSystem>().startColor = currentColor;
        GetComponent<ParticleSystem>().Play();

        // Disappear animation
        GetComponent<DieEffect>().Play();
    }

    public bool IsMoving {

        get { return isMoving; }
        // Outside code can only read IsMoving. OnTriggerEnter writes the backing field directly
        // instead.
        private set { isMoving = value; }

    }

    public EnemyType Type {

        get; set;

    }

    public int Level {
        get { return level; }
        set {
            // The level starts at 0, so assigning 0 changes nothing. Levels 1 to 5 set both the
            // material colour and currentColor, while any other value is stored but keeps the
            // previous colour.
            if (value != level) {
                level = value;

                switch (level) {
                    case 1:
                        renderer.material.color = Color.red;
                        currentColor = Color.red;
                        break;
                    case 2:
                        renderer.material.color = Color.yellow;
                        currentColor = Color.yellow;
                        break;
                    case 3:
                        renderer.material.color = Color.green;
                        currentColor = Color.green;
                        break;
                    case 4:
                        renderer.material.color = Color.blue;
                        currentColor = Color.blue;
                        break;
                    case 5:
                        renderer.material.color = new Color(0.5f, 0, 0.83f);
                        currentColor = new Color(0.5f, 0, 0.83f);
                        break;
                }

            }

        }
    }

}
