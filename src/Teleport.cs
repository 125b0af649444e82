using UnityEngine;

/// <summary>
/// Pad ticked by outside calls to Move; cooldown and cycle are counted in Move calls, not frames or
/// seconds.
/// </summary>
public class Teleport : MonoBehaviour
{
	public int coolDown;				// Set the cooldown for the teleport pad
	public int teleportCycle;			// Set the cycle for the teleport pad
	public ParticleSystem teleportPS;				// Generate particle system
	public Texture cycleTeleportTexture;			// A cycle teleport texture
	
	private bool isCoolingDown;			// Check if it's activated or not
	private int cooldownCounter;		// Create a counter for cooldown
	private int cycleTimer;				// Create a counter for cycle
	private bool isMoving;				// Check if it can cycle
	
	private Teleport endpoint;			// Endpoint to wherever this teleport pad warps
	private int key;					// Assign key to teleport
	private bool activated;				// Check if the teleport is activated or not
	
	// Use this for initialization
	void Start ()
	{
		// Starts full so the first toggle comes after teleportCycle Move calls.
		cycleTimer = teleportCycle;		// Set the cycleTimer to go off
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	// Allows a portal to move if set
	public void Move()
	{
		if( IsCoolingDown ) // If cooling down ...
		{
			cooldownCounter--;	// lead the cooldown counter to be reduced...
			
			// Leaving cooldown reactivates the pad through the IsCoolingDown setter. coolDown must
			// be at least 1, or the count passes zero and the cooldown never ends.
			if( cooldownCounter == 0 ) { IsCoolingDown = false; }	// if the cooldown count hits zero, put this to false
		}
		
		if( IsMoving )	// if the teleports are moving
		{
			cycleTimer--;	// decrease the cycle counter
			// Only exact zero resets, so teleportCycle must be at least 1 for the pad ever to
			// toggle.
			if( cycleTimer == 0 )	// Once it hits 0 ...
			{
				cycleTimer = teleportCycle;	// set the cycle counter back up
				// While cooling down the cycle keeps counting but does not flip the activation.
				if( !IsCoolingDown )
				{
					Activated = !Activated;
				}
			}
		}
	}
	
	// Getters and setters	============
	public bool IsMoving
	{
		get {return isMoving;}
		set
		{
			isMoving = value;
			if( isMoving )	// if this is moving...
				renderer.material.mainTexture = cycleTeleportTexture;	// Set a new texture to the renderer
		}
	}
	
	public Teleport Endpoint
	{
		get {return endpoint;}
		set {endpoint = value;}
	}
	
	public int Key
	{
		get {return key;}
		set
		{
			key = value;
			// Keys 0 to 4 give the pad and its particles the same color; other keys leave both
			// unchanged.
			switch( value )
			{
				case 0: renderer.material.color = Color.red; teleportPS.startColor = Color.red; break;
				case 1: renderer.material.color = Color.yellow; teleportPS.startColor = Color.yellow; break;
				case 2: renderer.material.color = Color.green; teleportPS.startColor = Color.green; break;
				case 3: renderer.material.color = Color.blue; teleportPS.startColor = Color.blue; break;
				case 4: renderer.material.color = new Color(0.5f, 0f, 0.83f); teleportPS.startColor = new Color(0.5f, 0f, 0.83f); break;
				default: break;
			}
		}
	}
	
	public bool Activated
	{
		get {return activated;}
		set
		{
			activated = value;
			if( value )
				teleportPS.Play();
			else
				teleportPS.Stop();
		}
	}
	
	public bool IsCoolingDown
	{
		get { return isCoolingDown; }
		set
		{
			// Side effects run only on a real change, so setting true again does not restart the
			// countdown.
			if( isCoolingDown != value )
			{
				isCoolingDown = value;
				if( value )	// If it starts cooling down...
				{
					Activated = false;
					// Move must then be called coolDown times to end the cooldown.
					cooldownCounter = coolDown;	// Apply the coolDown value to the cooldownCounter
				}
				else
				{
					Activated = true;
				}
			}
		}
	}
}
