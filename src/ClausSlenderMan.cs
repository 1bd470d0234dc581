/*
 * Drives a stalker that turns to face the player every frame, creeps forward while its sight ray
 * reaches the player and the player's camera is not looking at it, and hops toward the player when
 * it has gone unseen long enough or is too far away. Update runs the sight ray, the movement and
 * the kill check in that order, so the teleport test reads a canbeseen flag set in the same frame.
 * A coroutine that restarts itself raises the shared static aggressionLevel every 16 seconds, and
 * ChangeProperties maps that level to speed, range and wait settings. Coming within 4 units hands
 * the player to the ClausLose death sequence.
 */
using UnityEngine;
using System.Collections;

public class ClausSlenderMan : MonoBehaviour 
{
	/// <summary>
	/// Static, so every instance shares one value; Awake replaces this initial 3 with 15.
	/// </summary>
	public static int aggressionLevel = 3;
	private const float FOV_RANAGE = 150f;
	private const float DISTANCE_FROM_PLAYER = 3f;
	private float maxDistance = 90f;
	private float speed = 4f;
	private float teleportWaitTime =7f;
	
	GameObject player;
	private bool isPlayerDeath;
	private ClausLose lose;
	
	private bool canFollow;
	private ClausJumpScare jumpScare;
	
	private bool inPursuitMode;
	private bool isSpeedDouble;
	
	private bool canTeleport;
	private bool slendermanActive = true;
	
	public static bool canbeseen;
	
	private bool isWaiting;
	
	public float distance;
	private float mindistance = 30;
	
	private float timeTest;
	private float waitFrames;
	
	/// <summary>
	/// Rolled once per instance in Awake.
	/// </summary>
	private int dir;
	
	private float MDistance = 80;
	// check when game started
	void Awake()
	{
		// Starts visible; CheckValidLocation later hides and shows this same child mesh.
		gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
		dir = Random.Range(0,4);
		
		// Starting at 15 means the first 16-second tick gives 16, which falls inside the 10 to 20
		// band of ChangeProperties.
		aggressionLevel = 15;
		maxDistance = 90f;
		speed =4f;
		mindistance = 40;
		teleportWaitTime=7f;
	}
	// Use this for initialization
	void Start () 
	{
		// player stuff
		player = GameObject.FindGameObjectWithTag("Player");
		lose = player.GetComponent<ClausLose>();
		isPlayerDeath = false;
		jumpScare = player.gameObject.transform.FindChild("FPSCamera").GetComponent<ClausJumpScare>();
		
		// increase aggression level
		StartCoroutine("IncreaseAggressionLevel");
		// jumpScare must be assigned before this call, because Teleport reads its inFOV flag.
		Teleport();
}
	
	// check per frame
	void Update ()
	{
		
		// Counts sixtieths of a second, as the teleport check converts seconds at 60 a second.
		waitFrames += Time.deltaTime * 60f;
		
		//calculate distance between player & Slenderman
		distance =Vector3.Distance(player.transform.position,transform.position);
		
		// Aims at the player's x and z but keeps its own height, so it turns only about the
		// vertical axis. ChaseThePlayer's ray and Follow's forward move both rely on this facing.
		transform.LookAt(new Vector3(player.transform.position.x,transform.position.y,player.transform.position.z),Vector3.up);
		
		ChaseThePlayer();
		Follow();
		KillPlayer();
		
		// 7 s wait gives 420; teleport only while neither the camera view check nor the
		// line-of-sight ray sees it.
		if(waitFrames>teleportWaitTime*60&&!jumpScare.inFOV&&!canbeseen)
		{
			waitFrames=0;
			Teleport();
		}
		
		// Range teleports skip the wait timer. With the first band's 150, a player 160 units away
		// causes a hop every frame until they are in range or seen.
		if(distance>maxDistance&&!jumpScare.inFOV&&!canbeseen){
				Teleport();
		}
	}
	
	/// <summary>
	/// Moves 7 units on both x and z toward the player's quadrant, about 9.9 units diagonally. With
	/// the player at (10,0,10) and the stalker at (0,0,0), the result is (7,0,7). It moves only
	/// when the camera is not looking or the stalker is marked inactive, and it resets the wait
	/// counter either way.
	/// </summary>
	void Teleport()
	{
		waitFrames=0;
		if(!jumpScare.inFOV ||!slendermanActive)
		{
		if(player.transform.position.x > transform.position.x && player.transform.position.z>transform.position.z)
		{
				transform.position = new Vector3(transform.position.x+7,transform.position.y,transform.position.z+7);
		}
			
		else if(player.transform.position.x < transform.position.x && player.transform.position.z<transform.position.z)
		{
				transform.position = new Vector3(transform.position.x-7,transform.position.y,transform.position.z-7);
		}
		else if(player.transform.position.x < transform.position.x && player.transform.position.z>transform.position.z)
		{
				transform.position = new Vector3(transform.position.x-7,transform.position.y,transform.position.z+7);
					}
		else if(player.transform.position.x > transform.position.x && player.transform.position.z<transform.position.z)
		{
				transform.position = new Vector3(transform.position.x+7,transform.position.y,transform.position.z-7);
				CheckValidLocation();
		}
		}

	}

	
	// if the player look at SlenderMan, make SlenderMan not followig
	private void ChaseThePlayer()
	{
		RaycastHit hit;
		
		Vector3 vectorForChasing = player.transform.position - transform.position;

		// Casts from 1.75 above and one unit ahead of the stalker, toward the player, for up to
		// 125 units. When nothing is hit, hit's collider stays null, which the check below
		// handles.
		Physics.Raycast(transform.position+Vector3.up*1.75f+transform.forward,vectorForChasing, out hit,125);
		
		if (hit.collider && hit.collider.transform == player.transform)
		{
			canbeseen=true;
			// Resetting the counter here holds off the timed teleport for as long as the player
			// stays in line of sight.
			waitFrames=0;
		}
		else
		{
			canbeseen=false;
		}
	}

	private void Follow()
	{
		// Moves along local forward, which LookAt has just pointed at the player, closing speed
		// times deltaTime each frame: 4 units a second at the starting speed.
		if(canbeseen&&!jumpScare.inFOV&&!isPlayerDeath&&slendermanActive){
		
			transform.Translate(Vector3.forward*speed*Time.deltaTime);
		}
	}

	
	private void DetectPlayer()
	{
		// detect if the player is exited
		if(player == null)
		{
			return;
		}
		if(isPlayerDeath == true)
		{
			return;
		}
	}
	
	private void KillPlayer()
	{
		// Checked every frame, so DeathSequance runs again on each frame the stalker stays within
		// 4 units; isPlayerDeath meanwhile stops Follow.
		if(distance <= 4f&&slendermanActive)
		{
			DeathSequance();
		}
	}
	
	private void DeathSequance()
	{
		isPlayerDeath = true;
		lose.SanityLossDeathSequance();
	}


	/// <summary>
	/// Waits 16 seconds, bumps the level, reapplies the settings and then restarts itself by name,
	/// which makes a repeating tick. From 15, the level reaches 20 after five ticks, or 80 seconds.
	/// </summary>
	IEnumerator IncreaseAggressionLevel()
	{
		yield return new WaitForSeconds(16);
		aggressionLevel++;
		ChangeProperties();
		StopCoroutine("IncreaseAggressionLevel");
		StartCoroutine("IncreaseAggressionLevel");
	}
	
	/// <summary>
	/// Picks the band whose open range contains the level and overwrites speed, teleport range,
	/// wait time and mindistance. A level above the last band keeps whatever settings are already
	/// in place.
	/// </summary>
	void ChangeProperties()
	{
		if(aggressionLevel <20 && aggressionLevel > 10)
		{
			speed = 6f;
			maxDistance = FOV_RANAGE;
			teleportWaitTime  = 10f;
			mindistance = 30;
		}
		else if(aggressionLevel >20 && aggressionLevel < 30)
		{
			speed = 8f;
			maxDistance = 125;
			teleportWaitTime  = 9f;
			mindistance = 25;
		}
		else if(aggressionLevel >30 && aggressionLevel < 40)
		{
			speed = 10f;
			maxDistance = 90;
			teleportWaitTime  = 8f;
			mindistance = 20;
		}
		else if(aggressionLevel >40 && aggressionLevel < 50)
		{
			speed = 10f;
			maxDistance = 55;
			teleportWaitTime  = 5f;
			mindistance = 16;
		}
		else if(aggressionLevel >50 && aggressionLevel < 60)
		{
			speed = 12f;
			maxDistance = 50;
			teleportWaitTime  = 5f;
			mindistance = 15;
		}
		else if(aggressionLevel >60 && aggressionLevel < 70)
		{
			speed = 16f;
			maxDistance = 40;
			teleportWaitTime  = 4.5f;
			mindistance = 12;
		}
		else if(aggressionLevel >70 && aggressionLevel < 80)
		{
			speed = 16f;
			maxDistance = 35;
			teleportWaitTime  = 3.5f;
			mindistance = 8;
		}
		else if(aggressionLevel >80 && aggressionLevel < 90)
		{
			speed = 16f;
			maxDistance = 30;
			teleportWaitTime  = 3.5f;
			mindistance = 8;
		}
		else if(aggressionLevel >90 && aggressionLevel < 100)
		{
			speed = 17f;
			maxDistance = 25;
			teleportWaitTime  = 3.5f;
			mindistance = 8;
		}
		else if(aggressionLevel >100 && aggressionLevel < 110)
		{
			speed = 18f;
			maxDistance = 25;
			teleportWaitTime  = 3;
			mindistance = 8;
		}
		else if(aggressionLevel >110 && aggressionLevel < 120)
		{
			speed = 18f;
			maxDistance = 25;
			teleportWaitTime  = 3;
			mindistance = 8;
		}
		
	}
	
	/// <summary>
	/// While the camera sees the stalker, it is hidden and marked inactive, so the following
	/// Teleport may run despite inFOV. A 10-unit downward ray then looks for ground: a hit makes
	/// the stalker visible and active again, and a miss teleports it once more.
	/// </summary>
	void CheckValidLocation()
	{
		if(jumpScare.inFOV)
		{
			slendermanActive = false;
			gameObject.transform.FindChild("U3DMesh").renderer.enabled = false;
			Teleport();
		}
		
		RaycastHit hitdown;
		
		if(Physics.Raycast(transform.position, -Vector3.up, out hitdown, 10))
		{
			if(hitdown.collider!=null){
			slendermanActive=true;
			gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
			}
		}
		else
		{
			Teleport();
		}
	}
}
