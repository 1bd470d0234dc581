/*
 * A pursuer that each frame turns to face the player horizontally, checks line of sight with a
 * raycast, walks toward the player while it has that line and the player's camera is not looking
 * at it, and calls the lose sequence once within 4 units. While it is unwatched, it hops 7 units
 * on both x and z toward the player, either on a timer or when it is beyond maxDistance. A
 * self-restarting coroutine raises aggressionLevel every 10 seconds, and ChangeProperties maps the
 * level onto speed, range and teleport interval. The static canbeseen flag holds the latest
 * raycast result.
 */
using UnityEngine;
using System.Collections;

public class ElementarySlenderMan : MonoBehaviour {

	private const float FOV_RANAGE = 150;
	private const float DISTANCE_FROM_PLAYER = 3;

	private float maxDistance = 90;
	private float speed = 4;
	/// <summary>
	/// Static, so every instance shares it, and Awake resets it to 15 on each spawn. From 15 the
	/// first tick gives 16, which falls in the 10 to 20 band.
	/// </summary>
	public static int aggressionLevel = 3;
	private float teleportWaitTime = 7;

	private bool slendermanActive = true;

	private float mindistance = 30;

	private GameObject player;

	private bool isPlayerDeath;

	private ElementaryLose lose;
	
	private bool canFollow;

	private ElementaryJumpScare jumpScare;

	private int dir;

	private bool inPursuitMode = false;

	private float MDistance = 80;

	private bool isSpeedDouble;

	private bool canTeleport;

	public static bool canbeseen;

	private bool isWaiting;

	public float distance;

	private float timeTest;

	/// <summary>
	/// Teleport resets this, and so does every frame with line of sight, so the timed hop fires
	/// only after teleportWaitTime seconds out of sight.
	/// </summary>
	private float waitFrames;

	void Awake()
	{
		gameObject.transform.FindChild("U3DMesh").gameObject.renderer.enabled = true;
		dir = Random.Range(0, 4);
		aggressionLevel = 15;
		maxDistance = 90;
		speed = 4;
		mindistance = 40;
		teleportWaitTime = 7;
	}

	void Start()
	{
		// Needs a Player-tagged object carrying ElementaryLose, with a child named FPSCamera that
		// carries ElementaryJumpScare; Update and Teleport read jumpScare each frame.
		player =  GameObject.FindGameObjectWithTag("Player");
		lose = player.GetComponent<ElementaryLose>();
		isPlayerDeath = false;
		jumpScare = player.gameObject.transform.FindChild("FPSCamera").GetComponent<ElementaryJumpScare>();
		StartCoroutine("IncreaseAggressionLevel");
		// The first hop places it relative to the player's position at spawn time.
		Teleport();
	}

	void Update () {
		waitFrames += Time.deltaTime * 60f;
		// Recomputed each frame before anything reads it, so KillPlayer and the far-teleport check
		// both use this frame's value.
		distance = Vector3.Distance(player.transform.position, transform.position);
		// The target keeps this object's own y, so it only turns about the vertical axis; Follow's
		// forward Translate then moves it straight at the player across the ground.
		transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z), Vector3.up);
		// Order matters: ChaseThePlayer sets canbeseen before Follow reads it.
		ChaseThePlayer();
		Follow();
		KillPlayer();
		// Counted in sixtieths of a second: with teleportWaitTime 7 this is 420, 7 seconds.
		if (waitFrames > teleportWaitTime * 60 && !jumpScare.inFOV && !canbeseen)
		{
			waitFrames = 0;
			Teleport();
		}

		// This check has no timer, so while it stays unwatched beyond maxDistance it hops every
		// frame. For example, at distance 100 with maxDistance 90 it hops until it is within 90.
		if(distance > maxDistance&& !jumpScare.inFOV && !canbeseen)
		{
			Teleport();
		}
	}

	void Teleport()
	{
		waitFrames = 0;
		// Runs when the camera is not looking, or when CheckValidLocation has made it inactive and
		// hidden it.
		if(!jumpScare.inFOV || !slendermanActive)
		{
			// The quadrant comes from the sign of player minus self on x and z. With the player at
			// (10,0,20) and self at the origin, the first branch moves it to (7,0,7). If either
			// coordinate is exactly equal, no branch matches and it stays put.
			if(player.transform.position.x > transform.position.x && player.transform.position.z > transform.position.z)
			{
				transform.position = new Vector3(transform.position.x + 7, transform.position.y, transform.position.z + 7);
			}
			else if(player.transform.position.x < transform.position.x && player.transform.position.z < transform.position.z)
			{
				transform.position = new Vector3(transform.position.x - 7, transform.position.y, transform.position.z - 7);
			}
			else if(player.transform.position.x < transform.position.x && player.transform.position.z > transform.position.z)
			{
				transform.position = new Vector3(transform.position.x - 7, transform.position.y, transform.position.z + 7);
			}
			else if(player.transform.position.x > transform.position.x && player.transform.position.z < transform.position.z)
			{
				transform.position = new Vector3(transform.position.x + 7, transform.position.y, transform.position.z - 7);
				// Only this quadrant runs the ground and visibility check after moving.
				CheckValidLocation();
			}
		}
	}

	void ChaseThePlayer()
	{
		RaycastHit rayHit;
		Vector3 playerDir = player.transform.position - transform.position;

		// The ray starts 1.75 up and one unit forward and reaches 125 units. When nothing is hit,
		// rayHit stays default and its collider is null, so canbeseen becomes false.
		Physics.Raycast(transform.position + Vector3.up * 1.75f + (transform.forward), playerDir, out rayHit, 125);
		
		if(rayHit.collider && rayHit.collider.transform == player.transform)
		{
			canbeseen = true;
			// Line of sight keeps holding off the timed hop.
			waitFrames = 0;
		}
		else
		{
			canbeseen = false;
		}
	}

	void Follow()//Slenderman's walking
	{
		if(canbeseen && !jumpScare.inFOV && !isPlayerDeath && slendermanActive)
		{
			// Forward points at the player because of the LookAt in Update.
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}

	void DetectPlayer() 
	{
		if(player == null)
		{
			return;
		}
		if(isPlayerDeath)
		{
			return;
		}
	}

	void KillPlayer()//Player's dying
	{
		// isPlayerDeath does not block this, so DeathSequance runs on every frame spent within 4
		// units.
		if(distance <= 4 && slendermanActive)
		{
			DeathSequance();
		}
	}

	void DeathSequance()
	{
		isPlayerDeath = true;
		lose.SanityLossDeathSequance();
	}

	IEnumerator IncreaseAggressionLevel()//time to increase the level, so slenderman can be harder
	{
		// Waits 10 seconds, then bumps the level and restarts itself by name, which forms an
		// endless loop. From 15 the level reaches 20 after 50 seconds.
		yield return new WaitForSeconds(10);
		aggressionLevel ++;
		ChangeProperties();
		StopCoroutine("IncreaseAggressionLevel");
		StartCoroutine("IncreaseAggressionLevel");
	}

	void ChangeProperties()//change slendermna's properties when the aggression level increase
	{
		// Each band applies only strictly inside its bounds. At a boundary value such as 20, or
		// above 120, no branch runs and the previous settings stay.
		if(aggressionLevel < 20 && aggressionLevel > 10)
		{
			speed = 6;
			maxDistance = 80;
			teleportWaitTime = 7;
			mindistance = 30;
		}
		else if(aggressionLevel > 20 && aggressionLevel < 30)
		{
			speed = 8;
			maxDistance = 75;
			teleportWaitTime = 6;
			mindistance = 25;
		}
		else if(aggressionLevel > 30 && aggressionLevel < 40)
		{
			speed = 10;
			maxDistance = 60;
			teleportWaitTime = 5.5f;
			mindistance = 20;
		}
		else if(aggressionLevel > 40 && aggressionLevel < 50)
		{
			speed = 10;
			maxDistance = 55;
			teleportWaitTime = 5;
			mindistance = 16;
		}
		else if(aggressionLevel > 50 && aggressionLevel < 60)
		{
			speed = 12;
			maxDistance = 45;
			teleportWaitTime = 5;
			mindistance = 15;
		}
		else if(aggressionLevel > 60 && aggressionLevel < 70)
		{
			speed = 16;
			maxDistance = 30;
			teleportWaitTime = 4.5f;
			mindistance = 12;
		}
		else if(aggressionLevel > 70 && aggressionLevel < 80)
		{
			speed = 16;
			maxDistance = 30;
			teleportWaitTime = 3.5f;
			mindistance = 8;
		}
		else if(aggressionLevel > 80 && aggressionLevel < 90)
		{
			speed = 16;
			maxDistance = 25;
			teleportWaitTime = 3.5f;
			mindistance = 8;
		}
		else if(aggressionLevel > 90 && aggressionLevel < 100)
		{
			speed = 17;
			maxDistance = 25;
			teleportWaitTime = 3.5f;
			mindistance = 8;
		}
		else if(aggressionLevel > 100 && aggressionLevel < 110)
		{
			speed = 18;
			maxDistance = 25;
			teleportWaitTime = 3f;
			mindistance = 8;
		}
		else if(aggressionLevel > 110 && aggressionLevel < 120)
		{
			speed = 18;
			maxDistance = 25;
			teleportWaitTime = 3f;
			mindistance = 8;
		}
	}

	void CheckValidLocation()//teleport if outside maze or teleport in hidden place
	{
		// If the camera is looking at the new spot, it deactivates, hides the mesh and hops again.
		if(jumpScare.inFOV)
		{
			slendermanActive = false;
			gameObject.transform.FindChild("U3DMesh").gameObject.renderer.enabled = false;
			Teleport();
		}
		
		RaycastHit rayHit;

		// Probes 10 units straight down. Ground below makes it active and visible again; no ground
		// sends it on another hop.
		if(Physics.Raycast(transform.position, -Vector3.up, out rayHit, 10))
		{
			slendermanActive = true;
			gameObject.transform.FindChild("U3DMesh").gameObject.renderer.enabled = true;
		}
		else
		{
			Teleport();
		}
	}
}
