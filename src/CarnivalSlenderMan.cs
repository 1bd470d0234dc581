/*
 * Drives the enemy. Each frame it turns toward the player on the horizontal plane and raycasts to
 * see whether it can see the player, sharing the result through the static canbeseen. It walks
 * forward only while seen and outside the player's view cone, kills at 4 units, and teleports when
 * unseen and either idle too long or too far away. A coroutine raises the static aggressionLevel
 * every 10 seconds, and ChangeProperties maps that level to speed, teleport range and wait time;
 * CarnivalPageCollecting also adds 10 per pickup. Teleport steps 7 units diagonally toward the
 * player's quadrant.
 */
using UnityEngine;
using System.Collections;

public class CarnivalSlenderMan : MonoBehaviour 
{	
	private const float FOV_RANAGE = 150.0f;
	/// <summary>
	/// Static so that pickups can raise it; Awake resets it to 15 whenever an instance wakes.
	/// </summary>
	public static int aggressionLevel = 3;

	private const float DISTANCE_FROM_PLAYER = 3.0f;

	private GameObject player; // The target player who we will follow
	private bool isPlayerDeath = false;

	private CarnivalLose lose;
	private bool canFollow;
	private CarnivalJumpScare jumpScare;

	private float maxDistance = 90;
    private float speed = 4;
	private bool inPursuitMode = false;
	private bool isSpeedDouble = false;
    private float teleportWaitTime = 7;
	private bool canTeleport;
	private bool slendermanActive = true;
	/// <summary>
	/// Static and rewritten every frame by ChaseThePlayer; CarnivalJumpScare reads it for recovery
	/// and for the static flash.
	/// </summary>
	public static bool canbeseen = false;
	private bool isWaiting;
	public float distance;
	private float mindistance = 30;

	private float timeTest;

	/// <summary>
	/// Counts at a nominal 60 per second, since it adds deltaTime times 60.
	/// </summary>
	private float waitFrames = 0;
	private int dir;

	private float MDistance = 80;

	void Awake ()
	{
		transform.FindChild("U3DMesh").renderer.enabled = true;		
		dir = UnityEngine.Random.Range(0, 4);
		aggressionLevel = 15;
		maxDistance = 90;
    	speed = 4;
		mindistance = 40;
	    teleportWaitTime = 7;
	}

	// Use this for initialization
	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		lose = player.GetComponent<CarnivalLose>();
		isPlayerDeath = false;
		jumpScare = player.gameObject.transform.FindChild("FPSCamera").GetComponent<CarnivalJumpScare>();
		StartCoroutine("IncreaseAggressionLevel");
		Teleport();
	}

	// Update is called once per frame
	void Update () 
	{
		waitFrames += Time.deltaTime * 60f;
        distance = Vector3.Distance(player.transform.position, transform.position);
        
		// The target keeps the enemy's own y, so it turns only about the vertical axis.
		transform.LookAt (new Vector3(player.transform.position.x, gameObject.transform.position.y ,player.transform.position.z), Vector3.up);
		ChaseThePlayer ();
		Follow ();
		KillPlayer ();

		// Teleport after long distance or long wait time
		if (waitFrames > teleportWaitTime*60 && !jumpScare.inFOV && !canbeseen)
		{
			waitFrames = 0;
			Teleport();
		}

		if (distance > maxDistance && !jumpScare.inFOV && !canbeseen)
		{
			Teleport();
		}
	}

	void Teleport()
	{
		waitFrames = 0;
		// Skipped while the enemy is inside the player's view cone, unless slendermanActive is
		// false.
		if (!jumpScare.inFOV || !slendermanActive)
		{			
	        // Steps 7 units on both X and Z toward the player's quadrant; if the two positions are
	        // equal on either axis, no branch matches and the enemy stays put.
	        if(player.transform.position.x > transform.position.x && player.transform.position.z > transform.position.z)
	        {
	            transform.position = new Vector3(transform.position.x+7, transform.position.y,transform.position.z+7);
	        }
	        else if(player.transform.position.x < transform.position.x && player.transform.position.z < transform.position.z)
	        {
	            transform.position = new Vector3(transform.position.x-7, transform.position.y, transform.position.z-7);
	        }
	        else if(player.transform.position.x < transform.position.x && player.transform.position.z > transform.position.z)
	        {
	            transform.position = new Vector3(transform.position.x-7, transform.position.y,transform.position.z+7);
	        }
	        else if(player.transform.position.x > transform.position.x && player.transform.position.z < transform.position.z)
	        {
	            transform.position = new Vector3(transform.position.x+7, transform.position.y,transform.position.z-7);
	            // CheckValidLocation runs only after a move in this quadrant.
	            CheckValidLocation();
	        } 
		}
    }
	
	private void ChaseThePlayer()
	{
		RaycastHit hitInfo;
        Vector3 direction = player.transform.position - transform.position;
     	// Same offset ray as the player's sight test, reaching 125 units; instead of the return
     	// value, the code checks hitInfo.collider, which is null when nothing is hit.
     	Physics.Raycast(transform.position + (Vector3.up * 1.75f) + transform.forward ,direction, out hitInfo, 125);
		if (hitInfo.collider && hitInfo.collider.transform == player.transform)
		{
			canbeseen = true;
			// Being able to see the player resets the idle-teleport count.
			waitFrames = 0;
		}
		else
		{
			canbeseen = false;
		}
	}

	private void Follow()
	{
		if (canbeseen && !jumpScare.inFOV && !isPlayerDeath && slendermanActive)
		{
			// Moves with direction of forward vector.
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}

	private void DetectPlayer()
	{
		if (player == null)
		{
			return;
		}
		if (isPlayerDeath)
		{
			return;
		}
	}
	
	// StartDistance 90f, distance 4f
	private void KillPlayer()
	{
		// Being caught uses the same CarnivalLose entry point as sanity death, so it also moves
		// the enemy beside the player during the blackout.
		if (distance <= 4 && slendermanActive)
		{
			DeathSequance();
		}
	}
	
	private void DeathSequance()
	{
		isPlayerDeath = true;
		lose.SanityLossDeathSequance();
	}
		
	IEnumerator IncreaseAggressionLevel()
	{
		// Raises the level one step every 10 seconds, then restarts itself by name.
		yield return new WaitForSeconds(10);
		aggressionLevel++;
		ChangeProperties();
		StopCoroutine("IncreaseAggressionLevel");
		StartCoroutine("IncreaseAggressionLevel");
	}
		
    private void ChangeProperties()
    {
		// The bounds are strict, so exact multiples of 10 and levels of 120 or more match no band
		// and keep the previous settings; a level of 25 gives speed 8, range 75 and wait 6.
		if (aggressionLevel < 20 && aggressionLevel > 10)
		{
			speed = 6;
			maxDistance = 80;
			teleportWaitTime = 7;
			mindistance = 30;
		}
        else if (aggressionLevel > 20 && aggressionLevel < 30)
		{
			speed = 8;
			maxDistance = 75;
			teleportWaitTime = 6;
			mindistance = 25;
		}
		else if (aggressionLevel > 30 && aggressionLevel < 40)
		{
			speed = 10;
			maxDistance = 60;
			teleportWaitTime = 5.5f;
			mindistance = 20;
		}
		else if (aggressionLevel > 40 && aggressionLevel < 50)
		{
			speed = 10;
			maxDistance = 55;
			teleportWaitTime = 5;
			mindistance = 16;
		}
		else if (aggressionLevel > 50 && aggressionLevel < 60)
		{
			speed = 12;
			maxDistance = 45;
			teleportWaitTime = 5;
			mindistance = 15;
		}
		else if (aggressionLevel > 60 && aggressionLevel < 70)
		{
			speed = 16;
			maxDistance = 30;
			teleportWaitTime = 4.5f;
			mindistance = 12;
		}
		else if (aggressionLevel > 70 && aggressionLevel < 80)
		{
			speed = 16;
			maxDistance = 30;
			teleportWaitTime = 3.5f;
			mindistance = 8;
		}
		else if (aggressionLevel > 80 && aggressionLevel < 90)
		{
			speed = 16;
			maxDistance = 25;
			teleportWaitTime = 3.5f;
			mindistance = 8;
		}
		else if (aggressionLevel > 90 && aggressionLevel < 100)
		{
			speed = 17;
			maxDistance = 25;
			teleportWaitTime = 3.5f;
			mindistance = 8;
		}
		else if (aggressionLevel > 100 && aggressionLevel < 110)
		{
			speed = 18;
			maxDistance = 25;
			teleportWaitTime = 3;
			mindistance = 8;
		}
		else if (aggressionLevel > 110 && aggressionLevel < 120)
		{
			speed = 18;
			maxDistance = 18;
			teleportWaitTime = 2;
			mindistance = 8;
		}
    }

	// If enimey appear and it inside the wall, teleport. or set active 
	private void CheckValidLocation()
	{
		// An enemy that lands inside the view cone is hidden, marked inactive and teleported
		// again.
		if (jumpScare.inFOV)
		{
			slendermanActive = false;
			transform.FindChild("U3DMesh").renderer.enabled = false;
			Teleport();
		}

		RaycastHit hitInfo;
		// Needs ground within 10 units below; otherwise the enemy teleports again.
		if (Physics.Raycast(transform.position,-Vector3.up, out hitInfo, 10))
		{
			slendermanActive = true;
			transform.FindChild("U3DMesh").renderer.enabled = true;
		}
		else
		{
			Teleport();
		}
	}
}
