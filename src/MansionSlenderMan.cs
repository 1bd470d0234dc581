/*
 * Drives a mansion enemy that stalks the player. Each frame it turns toward the player on the
 * horizontal plane, casts a ray to see whether the player is visible, walks forward when it can
 * see the player and is not being looked at, and ends the game within 4.5 units. It steps 7 units
 * diagonally closer when it has been unseen too long, is too far away, or the player changes
 * floor. A coroutine raises the static aggressionLevel every 12 s, and ChangeProperties turns that
 * level into speed and teleport timings. It reads the player camera's MansionJumpScare.inFOV and
 * FloorDefiner.currentFloor, and publishes the static canbeseen.
 */
using UnityEngine;
using System.Collections;

public class MansionSlenderMan : MonoBehaviour 
{	
	const float FOV_RANAGE = 150;                      // FOV of Player POV
	const float DISTANCE_FROM_PLAYER = 3;			// Distance from player
	
	GameObject player;
	bool isPlayerDeath;
	MansionLose lose;
	bool canFollow = false;
	MansionJumpScare jumpScare;
	bool inPursuitMode;
	bool isSpeedDouble;
	bool canTeleport;
	public static bool canbeseen;
	bool isWaiting = false;
	public float distance;
	
	float maxDistance = 90f;                     // Max Distance from Player
	float speed = 4.0f;                          //Walking Speed of Enimey
	float teleportWaitTime = 8f;				// Time in Second
	float timeTest;
	bool slendermanActive = true;
	float mindistance = 30f;
	float waitFrames = 0;
	/// <summary>
	/// Rolled in Awake; dir is never read in this class.
	/// </summary>
	int dir;
	float MDistance = 80f;
	/// <summary>
	/// Static, so it is shared by every instance; Awake resets it to 15 whenever an instance wakes.
	/// </summary>
	public static int aggressionLevel = 3;
	int myFloor = 1;
	
	void Awake()
	{
		// Shows the mesh on spawn; CheckValidLocation hides it and shows it again when the enemy
		// lands on ground.
		gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
		dir = Random.Range(0,4);
		// These assignments replace the field initializers, so an instance starts at level 15 with
		// a teleport wait of 7 s.
		aggressionLevel = 15;
		maxDistance = 90f;
		speed = 4.0f;
		mindistance = 40f;
		teleportWaitTime = 7f;
	}
	
	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");  //Find the Player tag
		lose = player.GetComponent<MansionLose>();
		isPlayerDeath = false;
		// Needs a Player-tagged object with an FPSCamera child carrying MansionJumpScare; inFOV on
		// that component means the player is looking at the enemy.
		jumpScare = player.gameObject.transform.FindChild("FPSCamera").GetComponent<MansionJumpScare>();
		// The coroutine is started by name, so it can be stopped and restarted by name.
		StartCoroutine("IncreaseAggressionLevel");
		Teleport();
	}

	
	void Update () 
	{	
		// Counts sixtieths of a second, as the teleport check compares against teleportWaitTime*60.
		// At 7 s that is 420.
		waitFrames += Time.deltaTime * 60f;
		distance = Vector3.Distance(player.transform.position, transform.position);
		// Keeps its own y in the target, so the enemy only turns about the vertical axis and
		// Translate(forward) in Follow moves it level.
		transform.LookAt( new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z), Vector3.up );
		ChaseThePlayer();
		Follow();
		KillPlayer();
	
		// Teleports only while the player is not looking and the enemy's ray does not reach the
		// player. The timer is cleared in ChaseThePlayer whenever the player is visible.
		if( waitFrames > teleportWaitTime*60 && !jumpScare.inFOV && !canbeseen)
		{
			waitFrames = 0;
			Teleport();
		}
		
		if( distance > maxDistance && !jumpScare.inFOV && !canbeseen)
		{
			Teleport();
		}
		
		// Runs once per floor change, because myFloor is updated to the new floor before anything
		// else happens.
		if( myFloor != FloorDefiner.currentFloor)
		{
			myFloor = FloorDefiner.currentFloor;
			if(!jumpScare.inFOV)
			{
				slendermanActive = false;
				
				if (myFloor == 0)
				{
					// Snaps the enemy to the fixed height used for this floor, then steps toward
					// the player.
					transform.position = new Vector3(transform.position.x, 21.07186f, transform.position.z);
					Teleport();
				}
				else if (myFloor == 1)
				{
					transform.position = new Vector3(transform.position.x, 35.06887f,transform.position.z);
					
					Teleport();
				}
				else if (myFloor == 2)
				{
					transform.position = new Vector3(transform.position.x, 49.1383f,transform.position.z);
					
					Teleport();
				}
				// Only one teleport branch checks the ground, so the check runs here for the others.
				if (!slendermanActive)
					CheckValidLocation();
			}
		}
	}
	void Teleport()
	{
		waitFrames = 0;
	  	// Runs when the player is not looking, or when the enemy is inactive. CheckValidLocation
	  	// relies on the inactive case to move the enemy even while it is in view.
	  	if(!jumpScare.inFOV || !slendermanActive)
		{   
	  		// Compares both horizontal coordinates to pick the diagonal toward the player. If the
	  		// player is at (10, 10) and the enemy at (0, 0), the enemy moves to (7, 7). When
	  		// either coordinate is equal, no branch matches and the enemy stays put.
	  		if(player.transform.position.x > transform.position.x && player.transform.position.z > transform.position.z)
  			{
  				transform.position = new Vector3(transform.position.x + 7, transform.position.y, transform.position.z +7);
  			}
  			else if(player.transform.position.x < transform.position.x && player.transform.position.z < transform.position.z)
  			{
  				transform.position = new Vector3(transform.position.x - 7, transform.position.y, transform.position.z -7);
  			}
  			else if(player.transform.position.x < transform.position.x  && player.transform.position.z > transform.position.z)
  			{
  				transform.position = new Vector3(transform.position.x - 7, transform.position.y, transform.position.z +7);
  			}
  			else if(player.transform.position.x > transform.position.x && player.transform.position.z < transform.position.z )
  			{
  				transform.position = new Vector3(transform.position.x + 7, transform.position.y, transform.position.z - 7);
  				CheckValidLocation();
  			}
		}
	}
	
	void ChaseThePlayer()
	{
		RaycastHit hitInfo;
		Vector3 vectorToPlayer = player.transform.position - transform.position;
		// Starts the ray 1.75 units up and one unit ahead of the enemy, with a range of 125.
		Physics.Raycast(transform.position + ( Vector3.up * 1.75f ) + transform.forward, vectorToPlayer, out hitInfo, 125);
		
		//If the Enimey as spotted the player
		if(hitInfo.collider && hitInfo.collider.transform == player.transform)
		{
			canbeseen = true;
			waitFrames = 0;
		}
		else
		{
			canbeseen = false;
		}
	}
	

	void Follow()
	{
		// Moves only while the ray reaches the player, the player is not looking, nobody has died,
		// and the enemy is active.
		if(canbeseen && !jumpScare.inFOV && !isPlayerDeath && slendermanActive)
		{
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}
	
	void DetectPlayer()
	{
		if (player == null)
		{
			return;
		}
		
		if(isPlayerDeath)
		{
			return;
		}
	}
	
	//Kill the Player When nearby
	void KillPlayer()
	{
		if (distance <= 4.5f && slendermanActive)
		{
			//Trigger function DeathSequance
			DeathSequance();
		}
		
	}
	
	//Runs the Lose function when the enimey kills you
	void DeathSequance()
	{
		isPlayerDeath = true;
		lose.SanityLossDeathSequance();
	}
	
	IEnumerator IncreaseAggressionLevel()
	{
		yield return new WaitForSeconds(12);
	
		// Rises by one every 12 s, so the level goes from 15 to 16 after the first wait, and
		// ChangeProperties then applies speed 4 and a teleport wait of 8 s.
		aggressionLevel ++;
		ChangeProperties();
		
		StopCoroutine("IncreaseAggressionLevel");
		StartCoroutine("IncreaseAggressionLevel");
	}
	
	void ChangeProperties()
	{
		if(aggressionLevel < 20 && aggressionLevel > 10)
		{
			speed = 4.0f;
			maxDistance = 80f;
			teleportWaitTime = 8f;
			mindistance = 30f;
		}
		else if(aggressionLevel > 20 && aggressionLevel < 30)
		{
			speed = 6.0f;
			maxDistance = 75f;
			teleportWaitTime = 7f;
			mindistance = 25f;
		}
		else if(aggressionLevel > 30 && aggressionLevel < 40)
		{
			speed = 8.0f;
			maxDistance = 60f;
			teleportWaitTime = 6.5f;
			mindistance = 20f;
		}
		else if(aggressionLevel > 40 && aggressionLevel < 50)
		{
			speed = 8.0f;
			maxDistance = 55f;
			teleportWaitTime = 6f;
			mindistance = 16f;
		}
		else if(aggressionLevel > 50 && aggressionLevel < 60)
		{
			speed = 9.0f;
			maxDistance = 45f;
			teleportWaitTime = 5.5f;
			mindistance = 15f;
		}
		else if(aggressionLevel > 60 && aggressionLevel < 70)
		{
			speed = 12.0f;
			maxDistance = 40f;
			teleportWaitTime = 4.5f;
			mindistance = 12f;
		}
		else if(aggressionLevel > 70 && aggressionLevel < 80)
		{
			speed = 12.0f;
			maxDistance = 40f;
			teleportWaitTime = 3.5f;
			mindistance = 8f;
		}
		else if(aggressionLevel > 80 && aggressionLevel < 90)
		{
			speed = 12.0f;
			maxDistance = 35f;
			teleportWaitTime = 3.5f;
			mindistance = 8f;
		}
		else if(aggressionLevel > 90 && aggressionLevel < 100)
		{
			speed = 13.0f;
			maxDistance = 30f;
			teleportWaitTime = 3.5f;
			mindistance = 8f;
		}
		else if(aggressionLevel > 100 && aggressionLevel < 110)
		{
			speed = 14.0f;
			maxDistance = 25f;
			teleportWaitTime = 3f;
			mindistance = 8f;
		}
		else if(aggressionLevel > 110 && aggressionLevel < 120)
		{
			speed = 14.0f;
			maxDistance = 25f;
			teleportWaitTime = 3f;
			mindistance = 8f;
		}
	}

	void CheckValidLocation()
	{
		// Marks the enemy inactive and hides it when it is in view, which lets the Teleport call
		// move it anyway.
		if (jumpScare.inFOV)
		{
			slendermanActive = false;
			gameObject.transform.FindChild("U3DMesh").renderer.enabled = false;
			Teleport();
		}
		
		RaycastHit hitInfo;
		
		Vector3 vectorToGround = -Vector3.up;
		// Counts as grounded only if a collider lies within 0.05 units straight below the enemy's
		// pivot; otherwise it teleports again.
		if (Physics.Raycast(transform.position, vectorToGround, out hitInfo, 0.05f))
		{
			slendermanActive = true;
			gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
		}
		else
		{
			Teleport();
		}
	}
}
