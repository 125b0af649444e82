using UnityEngine;

public class Shaker : MonoBehaviour {
	public ShakeTarget target;
	public ShakeType type;
	public float decay;
	public float xShakeAmplitude;
	public float yShakeAmplitude;
	public float zShakeAmplitude;
	public float occilations;
	public float fuzzyX;
	public float fuzzyY;
	public float fuzzyZ;
	
	GameObject[] targets;
	float counter;
	bool isShaking;
	Vector3[] restPos;
	Vector3[] restRot;
	float xAmp;
	float yAmp;
	float zAmp;
	
	/// <summary>
	/// Each frame offsets rest values by amplitude times sin(counter), with random fuzz on top.
	/// </summary>
	void Update() {
	  if (isShaking){
	    for(int i = 0; i < this.targets.Length; i++) {
			  Vector3 rest = this.type == ShakeType.POSITION ? this.restPos[i] : this.restRot[i];
			  float x = rest.x + (this.xAmp + Random.Range(-this.fuzzyX, this.fuzzyX))*Mathf.Sin(this.counter);
			  float y = rest.y + (this.yAmp + Random.Range(-this.fuzzyY, this.fuzzyY))*Mathf.Sin(this.counter);
			  float z = rest.z + (this.zAmp + Random.Range(-this.fuzzyZ, this.fuzzyZ))*Mathf.Sin(this.counter);
			
			  if (this.type == ShakeType.POSITION) {
			    this.targets[i].transform.position = new Vector3(x,y,z); 
			  }
			  else {
			    this.targets[i].transform.eulerAngles = new Vector3(x,y,z);
			  }
			}
			
	    // Checked before decay, so one last frame runs at zero amplitude; Stop then puts targets
	    // back at rest, without the fuzz.
	    if (Mathf.Approximately(this.xAmp, 0.0f) && 
	      Mathf.Approximately(this.yAmp, 0.0f) && 
	      Mathf.Approximately(this.zAmp, 0.0f)) {
	      this.Stop();
	    }
	    
	    // Each amplitude drops by decay per frame and is held at 0, e.g. 1.0 with decay 0.1 stops
	    // after about 10 frames.
	    this.xAmp = (this.xAmp - this.decay <= 0.0f ? 0.0f : this.xAmp - this.decay);
	    this.yAmp = (this.yAmp - this.decay <= 0.0f ? 0.0f : this.yAmp - this.decay);
	    this.zAmp = (this.zAmp - this.decay <= 0.0f ? 0.0f : this.zAmp - this.decay);
	    this.counter += this.occilations;
	  }
	}
	
	/// <summary>
	/// Targets are chosen once; cameras added later are not shaken.
	/// </summary>
	void Init() {
    switch(this.target) {
      case ShakeTarget.ALL_CAMERAS:
        Camera[] cams = Camera.allCameras;
        this.targets = new GameObject[cams.Length];

        for (int i = 0; i < cams.Length; i++) {
          this.targets[i] = cams[i].gameObject;
        }
        break;

      case ShakeTarget.GAMEOBJECT:
        this.targets = new GameObject[1];
        this.targets[0] = this.gameObject;
        break;

      case ShakeTarget.MAIN_CAMERA:
        this.targets = new GameObject[1];
        this.targets[0] = Camera.main.gameObject;
        break;
    }
	}

  public void Stop() {
    if (this.isShaking) {
      this.isShaking = false;
      for(int i = 0; i < this.targets.Length; i++) {
        // Puts back both position and rotation whichever type was shaking.
        this.targets[i].transform.position = this.restPos[i];
        this.targets[i].transform.eulerAngles = this.restRot[i];
      }
    }
  }
	
	public void Shake() {
    // A shake still running first puts its targets back, so the rest values below are not offset.
    this.Stop();
    // Reset the counter
	  this.counter = 0.0f;
	  this.xAmp = this.xShakeAmplitude;
	  this.yAmp = this.yShakeAmplitude;
	  this.zAmp = this.zShakeAmplitude;
	  
    // Initialize our targets if we haven't already
	  if (this.targets == null) {
	    this.Init();
	  }
	  
    // Set up our rest position for each target
	  this.restPos = new Vector3[this.targets.Length];
	  this.restRot = new Vector3[this.targets.Length];
	  
    // Store our current rest positions and rotations
	  for (int i = 0; i < this.targets.Length; i++) {
	    this.restPos[i] = this.targets[i].transform.position;
	    this.restRot[i] = this.targets[i].transform.eulerAngles;
	  }
	  
    // Start the shaking
	  this.isShaking = true;
	}
}
