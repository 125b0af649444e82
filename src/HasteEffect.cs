/*
 * Spawns playerGhostPrefab at this position about every spawnRate seconds while the attached
 * Player is both hasted and moving.
 */
using UnityEngine;
using Holoville.HOTween;

public class HasteEffect : MonoBehaviour {
	
	public GameObject playerGhostPrefab;
	public float spawnRate;
	
	private Player player;
	private float counter;
	
	void Start () 
	{
		player = GetComponent<Player>();
		counter = 0;
	}
	
	void Update () 
	{
		if(player.IsHasted && player.IsMoving)
		{
			counter+=Time.deltaTime;
			if(counter>spawnRate)
			{
				counter = 0;
				Instantiate(playerGhostPrefab, transform.position, Quaternion.identity);
			}
		}
		else
		{
			// Any stop or loss of haste restarts the wait from zero.
			counter = 0;
		}
	}
	
	
}
