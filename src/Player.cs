/*
 * Moves the player piece one grid step per turn and settles the outcome of each turn. Move picks a
 * destination one step away, or a longer step while hasted, and FixedUpdate lerps toward it.
 * EndMove then drains one power unless power was collected, counts down haste and ghost turns, and
 * settles any overlapped enemy by comparing levels. The trigger callbacks pass touched colliders
 * to DoCollision, which reacts by tag: walls and blocking doors snap the piece back, while pickups
 * grant power or timed statuses. Power carries into evolution level, and Evolve recolours the
 * piece and its effects.
 */
using UnityEngine;
using Holoville.HOTween;

public class Player : MonoBehaviour {
  public bool isTeleporting;
  public float moveDistance;
  public float speed;
  public float colliderOffset;
  public float hasteMoveDistance;
  public ParticleSystem evoEffect;
  public ParticleSystem evoEffect2;
  public GameObject pickupEffect;
  public GameObject statusEffect;
  public GameObject popupPrefab;
  public AudioClip evoSFX;
  public AudioClip dieSFX;
  public AudioClip hasteStatusSFX;
  public AudioClip ghostStatusSFX;
  public AudioClip storedPowerStatusSFX;
  public AudioClip antimatterStatusSFX;
  public AudioClip teleportSFX;

  public bool IsAntimatter {
    get {
      return isAntimatter;
    }
    private set {
      isAntimatter = value;
      // Assumes there are at least two cameras and that the second carries a NegativeEffect, which
      // is switched on for as long as antimatter is held.
      Camera.allCameras[1].GetComponent<NegativeEffect>().enabled = isAntimatter;
    }
  }

  public bool IsGhost {
    get {
      return isGhost;
    }
    private set {
      isGhost = value;


      if (isGhost) {
        renderer.material.color = new Color(0,1.0f,1.0f, 0.2f);
      }
      else {
        renderer.material.color = new Color(1,1,1, 1);
        // Runs after isGhost is already false, so Evolve is not blocked and restores the colour
        // for the current evolution level; passing false skips the sound and the shake.
        this.Evolve(false);
      }
    }
  }

  public bool IsHasted {
    get {
      return isHasted;
    }private set {
      isHasted = value;
    }
  }

  public int StoredPowerUps {
    get {
      return storedPowerUps;
    }private set {
      storedPowerUps = value;
    }
  }

  public int evolutionLevel;
  public int powerLevel;

  public bool IsMoving {
    get {
      return isMoving;
    }private set {
      isMoving = value;
    }
  }

  bool isMoving;
  bool isHasted;

  public int hasteCounter;
  bool isGhost;
  public int ghostCounter;

  public bool IsDying {
    get; set;
  }

  bool isAntimatter;
  /// <summary>
  /// Enemy currently overlapped by the trigger; EndMove fights it by level and then clears it.
  /// </summary>
  Enemy isInsideEnemy;
  int storedPowerUps;
  /// <summary>
  /// Set when a Power pickup is touched during the step, so that EndMove skips that turn's drain.
  /// </summary>
  bool collectedPower;
  
  /// <summary>
  /// Evolution colour sent with OnPowerUp; unlike the material colour it never takes the ghost
  /// tint.
  /// </summary>
  Color currentColor = Color.grey;

  public void Kill() {
    // IsDying stops EndMove from settling any further enemy fights.
    IsDying = true;
    this.audio.clip = dieSFX;
    this.audio.Play();
    this.isTeleporting = true;
    gameObject.BroadcastMessage("OnDie", SendMessageOptions.DontRequireReceiver);
    GetComponent<DieEffect>().Play();
  }

  void Teleport(GameObject other) {
    this.audio.clip = teleportSFX;
    this.audio.Play();
    this.IsMoving = false;
    this.isTeleporting = true;
    // Both ends of the teleport are flagged as cooling down. The position change itself is left to
    // TeleportEffect and the OnTeleport listeners.
    other.GetComponent<Teleport>().Endpoint.IsCoolingDown = true;
    other.GetComponent<Teleport>().IsCoolingDown = true;

    Vector3 dest = other.GetComponent<Teleport>().Endpoint.gameObject.transform.position;
    GetComponent<TeleportEffect>().destinationPosition = dest;
    gameObject.BroadcastMessage("OnTeleport", SendMessageOptions.DontRequireReceiver);
  }

  void Start() {
    IsDying = false;
    moveAnim = gameObject.GetComponent<SquashStretch>();
  }

  void FixedUpdate () {
    if (IsMoving) {
      // Inside FixedUpdate, Time.deltaTime returns the fixed step. Lerp clamps t at 1, so with
      // speed 4 the piece lands exactly on dest after 0.25 s and the equality check ends the move.
      lerpCounter += Time.deltaTime;
      transform.position = Vector3.Lerp(currentPos, dest, lerpCounter*speed);

      if (transform.position == dest) {
        EndMove();
      }
    }
  }

  void OnTriggerExit(Collider other) {
    if (other.gameObject.tag == "Enemy") {
      isInsideEnemy = null;
    }
  }

  void OnTriggerStay(Collider other) {
    if (other.gameObject.tag == "Enemy") {
      isInsideEnemy = other.GetComponent<Enemy>();
    }

    // While staying inside a wall, a non-ghost piece dies outright. A door is ignored while
    // staying, so it is only tested on entry.
    if (other.gameObject.tag == "Wall" && !IsGhost) {
      Kill();
    }
    else if (other.gameObject.tag != "Door") {
      if (other.gameObject.tag != "Wall" && 
          other.gameObject.tag != "Enemy" && 
          other.gameObject.tag != "Teleport" && 
          other.gameObject.layer != 8 &&
          !IsGhost) {

        // Disables the pickup's collider so it fires only once. Walls, enemies, teleports, doors
        // and layer-8 objects keep their colliders.
        other.enabled = false;
      }

      this.DoCollision(other);
    }
  }

  void OnTriggerEnter(Collider other) {
    if (other.gameObject.tag == "Enemy") {
      isInsideEnemy = other.gameObject.GetComponent<Enemy>();
    }

    if (other.gameObject.tag != "Wall" && 
        other.gameObject.tag != "Enemy" && 
        other.gameObject.tag != "Teleport" &&
        other.gameObject.tag != "Door" &&
        other.gameObject.layer != 8 && 
        !IsGhost) {
      
      // Unlike OnTriggerStay, doors also keep their collider here, so they can block again on a
      // later entry.
      other.enabled = false;
    }

    this.DoCollision(other);
  }

  Vector3 dest;
  Vector3 currentPos;
  float lerpCounter;
  private SquashStretch moveAnim;

  public void Move(MoveType m) {
    // The start position is kept so that walls and blocking doors can snap the piece back to it.
    currentPos = transform.position;
    collectedPower = false;
    lerpCounter = 0;

    switch(m) {
      case MoveType.UP:
        moveAnim.Animate(true);
        // Up and down step along z; the grid lies in the x–z plane.
        dest = new Vector3(transform.position.x, transform.position.y, transform.position.z + (IsHasted ? hasteMoveDistance : moveDistance));
        break;

      case MoveType.DOWN:
        moveAnim.Animate(true);
        dest = new Vector3(transform.position.x, transform.position.y, transform.position.z - (IsHasted ? hasteMoveDistance : moveDistance));
        break;

      case MoveType.LEFT:
        moveAnim.Animate(false);
        dest = new Vector3(transform.position.x - (IsHasted ? hasteMoveDistance : moveDistance), transform.position.y, transform.position.z);
        break;

      case MoveType.RIGHT:
        moveAnim.Animate(false);
        dest = new Vector3(transform.position.x + (IsHasted ? hasteMoveDistance : moveDistance), transform.position.y, transform.position.z);
        break;

      // Spending a stored power-up gives six power, and the EndMove below then drains one. For
      // example, evolution 1 with power 2 ends at evolution 2 with power 2, which is exactly one
      // level up.
      case MoveType.POWERUP:
        if (!IsGhost) {
          this.PowerUp();
        }
        break;
    }

    // WAIT and POWERUP do not move the piece, so the turn ends at once and the usual drain still
    // applies.
    IsMoving = m != MoveType.WAIT && m != MoveType.POWERUP;
    if (!IsMoving) {
      EndMove();
    }
  }

  void EndMove() {
    if (!collectedPower) {
      this.DecreasePower();
    }

    // The turn on which haste was picked up is counted too. With a duration of 3, haste ends at
    // the third EndMove.
    if (IsHasted) {
      hasteCounter--;
      if (hasteCounter == 0) {
        IsHasted = false;
      }
    }

    if (IsGhost) {
      ghostCounter--;
      if (ghostCounter == 0) {
        IsGhost = false;
      }
    }

    // An enemy of equal level leaves both sides alive. A ghost or dying piece skips the fight
    // altogether.
    if (!IsGhost && !IsDying && isInsideEnemy != null) { 
      if (evolutionLevel > isInsideEnemy.Level) {
        isInsideEnemy.Kill();
      }
      else if (evolutionLevel < isInsideEnemy.Level) {
        Kill();
      }
    }
    // Cleared every turn; OnTriggerStay sets it again while the overlap lasts.
    isInsideEnemy = null;

    IsMoving = false;
  }

  void DoCollision(Collider other) {
    // A ghost ignores every tag. While antimatter is held, nearly every contact kills the piece;
    // only the Antimatter pickup toggles the state instead.
    if (!IsGhost) {
      switch(other.gameObject.tag) {
        case "Wall":
          transform.position = currentPos;
          if(IsAntimatter) {
            Kill();
          }
          EndMove();
        break;

        case "Power":
          if(IsAntimatter) {
            Kill();
          }

          // Stops EndMove from draining power on this turn.
          collectedPower = true;
          this.IncreasePower();
          other.gameObject.GetComponent<PowerEffect>().Play();
          Instantiate(pickupEffect, gameObject.transform.position, Quaternion.identity);
          gameObject.BroadcastMessage("OnPowerUp", currentColor, SendMessageOptions.DontRequireReceiver);

          GameObject popup = Instantiate(popupPrefab, transform.position - new Vector3(1,0,0), Quaternion.identity) as GameObject;
          popup.GetComponent<Popup>().Animate(PopupType.POWER);
        break;

        case "Door":
          // A door blocks only when its PowerLevel is higher than the evolution level (not the
          // power level). Equal levels pass through.
          if (other.gameObject.GetComponent<Door>().PowerLevel > evolutionLevel) {
            isMoving = false;
            transform.position = currentPos;
            // The stopped step still ends the turn, as at a wall.
            EndMove();
          }
          
          if(IsAntimatter) {
            Kill();
          }
        break;

        case "Enemy":
          if (IsAntimatter) {
            // Under antimatter, both the enemy and the player die.
            other.gameObject.GetComponent<Enemy>().Kill();
            Kill();
          }
          else if (evolutionLevel > other.gameObject.GetComponent<Enemy>().Level) {
            other.gameObject.GetComponent<Enemy>().Kill();
          }
        break;

        case "Haste":
          gameObject.BroadcastMessage("OnHaste", SendMessageOptions.DontRequireReceiver);
          this.audio.clip = hasteStatusSFX;
          this.audio.Play();
          // The duration is counted in turns and is spent by EndMove.
          this.Haste(other.gameObject.GetComponent<Haste>().duration);
          Destroy(other.gameObject, 0.2f);
          GameObject hasteStatus = Instantiate(statusEffect, transform.position, Quaternion.identity) as GameObject;
          hasteStatus.transform.parent = transform;
          hasteStatus.renderer.material.color = Color.red;

          if(IsAntimatter) {
            Kill();
          }
        break;

        case "Ghost":
          gameObject.BroadcastMessage("OnGhost", SendMessageOptions.DontRequireReceiver);
          this.audio.clip = ghostStatusSFX;
          this.audio.Play();
          this.Ghost(other.gameObject.GetComponent<Ghost>().duration);
          Destroy(other.gameObject, 0.2f);
          if(IsAntimatter) {
            Kill();
          }
          GameObject ghostStatus = Instantiate(statusEffect, transform.position, Quaternion.identity) as GameObject;
          ghostStatus.transform.parent = transform;
          ghostStatus.renderer.material.color = Color.cyan;
        break;

        case "Stored":
          gameObject.BroadcastMessage("OnStoredPowerCollect", SendMessageOptions.DontRequireReceiver);
          this.audio.clip = storedPowerStatusSFX;
          this.audio.Play();
          // Banked here and spent later by a POWERUP move.
          storedPowerUps++;
          other.gameObject.GetComponent<StoredPowerEffect>().enabled = true;
          Destroy(other.gameObject, 0.2f);
          GameObject storedStatus = Instantiate(statusEffect, transform.position, Quaternion.identity) as GameObject;
          storedStatus.transform.parent = transform;
          storedStatus.renderer.material.color = Color.yellow;

          if(IsAntimatter) {
            Kill();
          }
        break;

        case "Antimatter":
          gameObject.BroadcastMessage("OnAntimatter", SendMessageOptions.DontRequireReceiver);

          // Touching another Antimatter pickup switches the state back off; the sound plays only
          // when it turns on.
          IsAntimatter = !IsAntimatter;
          if (IsAntimatter) {
            this.audio.clip = antimatterStatusSFX;
            this.audio.Play();
          }
          
          Destroy(other.gameObject, 0.2f);
          GameObject antimatterStatus = Instantiate(statusEffect, transform.position, Quaternion.identity) as GameObject;
          antimatterStatus.transform.parent = transform;
          antimatterStatus.renderer.material.color = Color.white;
        break;

        case "Teleport":
          if (IsAntimatter) {
            Kill();
          }

          // Only activated teleports move the piece, although under antimatter the contact has
          // already killed it.
          if (other.GetComponent<Teleport>().Activated) {
            this.Teleport(other.gameObject);
          }
        break;
      }
    }
  }

  void Evolve(bool up) {
    if (!IsGhost) {
      // Levels 0 to 5 each have a colour, and any other level leaves the colours as they are. A
      // ghost skips this step so that its cyan tint stays.
      switch (this.evolutionLevel) {
        case 0:
          renderer.material.color = Color.grey;
          evoEffect.startColor = Color.grey;
          evoEffect2.startColor = Color.grey;
          currentColor = Color.grey;
          break;
        case 1:
          renderer.material.color = Color.red;
          evoEffect.startColor = Color.red;
          evoEffect2.startColor = Color.red;
          currentColor = Color.red;
          break;
        case 2:
          renderer.material.color = Color.yellow;
          evoEffect.startColor = Color.yellow;
          evoEffect2.startColor = Color.yellow;
          currentColor = Color.yellow;
          break;
        case 3:
          renderer.material.color = Color.green;
          evoEffect.startColor = Color.green;
          evoEffect2.startColor = Color.green;
          currentColor = Color.green;
          break;
        case 4:
          renderer.material.color = Color.blue;
          evoEffect.startColor = Color.blue;
          evoEffect2.startColor = Color.blue;
          currentColor = Color.blue;
          break;
        case 5:
          renderer.material.color = new Color(0.5f, 0f, 0.83f);
          evoEffect.startColor = new Color(0.5f, 0f, 0.83f);
          evoEffect2.startColor = new Color(0.5f, 0f, 0.83f);
          currentColor = new Color(0.5f, 0f, 0.83f);
          break;
      }
    }

    if (up) {
      this.audio.clip = evoSFX;
      this.audio.Play();
      evoEffect.Play();
      
      // The shake happens only if the main camera carries a Shaker.
      if (Camera.main.GetComponent<Shaker>() != null) {
        Camera.main.GetComponent<Shaker>().Shake();
      }
    }
    
    gameObject.BroadcastMessage("OnEvolve", SendMessageOptions.DontRequireReceiver);
  }

  private void Haste(int turns) {
    IsHasted = true;
    hasteCounter = turns;
  }

  private void Ghost(int turns) {
    IsGhost = true;
    ghostCounter = turns;
  }

  private void PowerUp() {
    if (StoredPowerUps > 0) {
      StoredPowerUps--;

      // Under antimatter, a stored power-up removes six power instead of adding six.
      if (IsAntimatter) {
        this.DecreasePower();
        this.DecreasePower();
        this.DecreasePower();
        this.DecreasePower();
        this.DecreasePower();
        this.DecreasePower();
      }
      else {
        this.IncreasePower();
        this.IncreasePower();
        this.IncreasePower();
        this.IncreasePower();
        this.IncreasePower();
        this.IncreasePower();
      }
    }
  }

  public void IncreaseEvolutionLevel() {
    evolutionLevel++;
    Evolve(true);
  }

  public void DecreaseEvolutionLevel() {
    evolutionLevel--;
    Evolve(false);
  }

  public void IncreasePower() {
    powerLevel++;
    // Five power carries into the next evolution level and power resets to 0. At evolution 5,
    // power is capped at 4: from 4 it rises to 5 and falls back to 4.
    if (powerLevel == 5) {
      if (evolutionLevel == 5) {
        powerLevel = 4;
      }
      else {
        this.IncreaseEvolutionLevel();
        powerLevel = 0;
      }
    }
  }

  public void DecreasePower() {
    powerLevel--;
    // Dropping below zero borrows from evolution, so evolution 2 with power 0 becomes evolution 1
    // with power 4. At evolution 0, power stays at 0.
    if (powerLevel == -1) {
      if (evolutionLevel == 0) {
        powerLevel = 0;
      }
      else {
        this.DecreaseEvolutionLevel();
        powerLevel = 4;
      }
    }
  }
}
