/*
 * Drives the street enemy. Each frame it faces the player on the ground plane and checks line of
 * sight by raycast. While it can see the player and the player is not looking at it, it walks
 * forward. Within 4 units it starts the sanity death in StreetLose. It jumps 7 units toward the
 * player when a timer runs out or it falls too far behind, but only while the player is not
 * looking. A coroutine raises the static aggressionLevel every 7 seconds, and ChangeProperties
 * turns the level into speed, range and wait settings.
 */
using UnityEngine;
using System.Collections;

public class StreetSlenderMan : MonoBehaviour {

	private const float FOV_RANAGE = 150;
	private const float DISTANCE_FROM_PLAYER = 3.0f;
	private     GameObject player;
	private     bool isPlayerDeath;
	private     StreetLose lose;
	private     bool canFollow;
	private     StreetJumpScare jumpScare;
	private     bool inPursuitMode;
	private     bool isSpeedDouble;
	private     bool canTeleport;
	/// <summary>
	/// Static, so every instance and any other script reads the latest value set by ChaseThePlayer.
	/// </summary>
	public static bool canbeseen;
    private bool isWaiting;
    private float maxDistance = 90.0f;
    private float speed = 4.0f;
    public float distance;
    private float teleportWaitTime = 7f;
    private float timeTest;
    private float waitFrames = 0;

    private bool slendermanActive = true;
    private float mindistance = 30;

    /// <summary>
    /// Rolled in Awake: Unity may not allow Random during construction.
    /// </summary>
    int dir;

    /// <summary>
    /// Static and shared: StreetPageCollecting adds 13 on each page pickup, and Awake resets it to
    /// 15 when an instance loads.
    /// </summary>
    public static int aggressionLevel = 3;

    private float MDistance = 80.0f;

    void Awake()
    {
        gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
        dir = Random.Range(0, 4);
        aggressionLevel = 15;
        maxDistance = 90.0f;
        speed = 4.0f;
        mindistance = 40;
        teleportWaitTime = 7f;
    }
	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        lose = player.GetComponent<StreetLose>();
        isPlayerDeath = false;
        jumpScare = player.gameObject.transform.FindChild("FPSCamera").GetComponent<StreetJumpScare>();

        StartCoroutine("IncreaseAggressionLevel");
        Teleport();
	}

	// Update is called once per frame
	void Update () {
        // Counts sixtieths of a second whatever the frame rate, and ChaseThePlayer resets it while
        // the player is in sight.
        waitFrames += Time.deltaTime * 60f;
        distance = Vector3.Distance(player.transform.position, gameObject.transform.position);

        // Looking at a point at the enemy's own height keeps it upright, so Follow's forward move
        // is level and aimed at the player.
        transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z), Vector3.up);
        ChaseThePlayer();
        Follow();
        KillPlayer();
        // Wait time is counted in sixtieths of a second; 7 s gives 420.
        if (waitFrames > teleportWaitTime * 60 && (!jumpScare.inFOV) && (!canbeseen))
        {
            waitFrames = 0;
            Teleport();
        }
        // Also jumps without waiting when the player is farther than maxDistance.
        if (distance > maxDistance && (!jumpScare.inFOV) && (!canbeseen)) {
                Teleport();
        }
	}

    void Teleport()
    {
        waitFrames = 0;
        // While active the enemy only moves if the player's view does not have it; once
        // deactivated it moves regardless.
        if (!jumpScare.inFOV || !slendermanActive)
        {
            // Each branch steps 7 units on both x and z toward the player's quadrant; if the
            // player shares an x or z value with the enemy, no branch matches and it stays put.
            if ((player.transform.position.x > this.transform.position.x) && (player.transform.position.z > this.transform.position.z))
            {
                transform.position = new Vector3(transform.position.x + 7f, transform.position.y, transform.position.z + 7f);
            }
            else if ((player.transform.position.x < this.transform.position.x) && (player.transform.position.z < this.transform.position.z))
            {
                transform.position = new Vector3(transform.position.x - 7f, transform.position.y, transform.position.z - 7f);
            }
            else if ((player.transform.position.x < this.transform.position.x) && (player.transform.position.z > this.transform.position.z))
            {
                transform.position = new Vector3(transform.position.x - 7f, transform.position.y, transform.position.z + 7f);
            }
            else if ((player.transform.position.x > this.transform.position.x) && (player.transform.position.z < this.transform.position.z))
            {
                transform.position = new Vector3(transform.position.x + 7f, transform.position.y, transform.position.z - 7f);
                // Only this branch then checks the landing spot.
                CheckValidLocation();
            }
            
        }

    }

    void ChaseThePlayer()
    {
        RaycastHit hit;
        Vector3 fwd = player.transform.position - transform.position;
        // The ray starts 1.75 units up and one unit ahead of the enemy and reaches 125 units, and
        // it is seen only if the first collider hit belongs to the player.
        Physics.Raycast(transform.position + (Vector3.up * 1.75f) + transform.forward, fwd, out hit, 125f);
        if (hit.collider && hit.transform == player.transform)
        {
            canbeseen = true;
            waitFrames = 0;
        }
        else {
            canbeseen = false;
        }
    }

    void Follow()
    {
        if (canbeseen && (!jumpScare.inFOV) && (!isPlayerDeath) && slendermanActive)
        {
            // Translate uses local space, so after the LookAt above this moves straight toward the
            // player at speed units per second.
            transform.Translate(Vector3.forward * (speed) * Time.deltaTime);
        }
    }

    void DetectPlayer()
    {
        if (player == null || isPlayerDeath)
        {
            return;
        }
    }

    void KillPlayer()
    {
        // Fires every frame inside 4 units; StreetLose ignores calls after the first.
        if (distance <= 4f && slendermanActive)
        {
            DeathSequance();

        }
    }


    void DeathSequance()
    {
        isPlayerDeath = true;
        lose.SanityLossDeathSequance();
    }

    IEnumerator IncreaseAggressionLevel()
    {
        // Restarts itself after each step, so the level rises by 1 every 7 seconds while the
        // object is active.
        yield return new WaitForSeconds(7);
        aggressionLevel++;
        ChangeProperties();

        StopCoroutine("IncreaseAggressionLevel");
        StartCoroutine("IncreaseAggressionLevel");
    }

    void ChangeProperties()
    {
        // Example: Awake sets 15, the first step makes 16, and this branch gives speed 6 and
        // maxDistance 70; one page pickup from 16 gives 29, which the next step raises to 30. A
        // level of 120 or more matches no branch, so the last settings stay.
        if (aggressionLevel < 20 && aggressionLevel > 10)
        {
            speed = 6.0f;
            maxDistance = 70.0f;
            teleportWaitTime = 7f;
            mindistance = 30;
        }
        else if (aggressionLevel > 20 && aggressionLevel < 30)
        {
            speed = 8.0f;
            maxDistance = 65.0f;
            teleportWaitTime = 6f;
            mindistance = 25;
        }
        else if (aggressionLevel > 30 && aggressionLevel < 40)
        {
            speed = 10.0f;
            maxDistance = 50.0f;
            teleportWaitTime = 5.5f;
            mindistance = 20;
        }
        else if (aggressionLevel > 40 && aggressionLevel < 50)
        {
            speed = 10.0f;
            maxDistance = 40.0f;
            teleportWaitTime = 5.0f;
            mindistance = 16;
        }
        else if (aggressionLevel > 50 && aggressionLevel < 60)
        {
            speed = 12.0f;
            maxDistance = 40.0f;
            teleportWaitTime = 5.0f;
            mindistance = 15;
        }
        else if (aggressionLevel > 60 && aggressionLevel < 70)
        {
            speed = 16.0f;
            maxDistance = 30.0f;
            teleportWaitTime = 4.5f;
            mindistance = 12;
        }
        else if (aggressionLevel > 70 && aggressionLevel < 80)
        {
            speed = 16.0f;
            maxDistance = 25.0f;
            teleportWaitTime = 3.5f;
            mindistance = 8;
        }
        else if (aggressionLevel > 80 && aggressionLevel < 90)
        {
            speed = 16.0f;
            maxDistance = 25.0f;
            teleportWaitTime = 3.5f;
            mindistance = 8;
        }
        else if (aggressionLevel > 90 && aggressionLevel < 100)
        {
            speed = 17.0f;
            maxDistance = 20.0f;
            teleportWaitTime = 3.5f;
            mindistance = 8;
        }
        else if (aggressionLevel > 100 && aggressionLevel < 110)
        {
            speed = 18.0f;
            maxDistance = 17.0f;
            teleportWaitTime = 3.0f;
            mindistance = 8;
        }
        else if (aggressionLevel > 110 && aggressionLevel < 120)
        {
            speed = 18.0f;
            maxDistance = 16.0f;
            teleportWaitTime = 3.0f;
            mindistance = 8;
        }
    }

    void CheckValidLocation()
    {
        // If the player is looking, the enemy is hidden and deactivated, which lets Teleport move
        // it even while in view.
        if (jumpScare.inFOV)
        {
            slendermanActive = false;
            gameObject.transform.FindChild("U3DMesh").renderer.enabled = false;
            Teleport();
        }

        RaycastHit hit;

        // A landing spot counts as valid only with a collider within 10 units below; otherwise it
        // teleports again.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 10.0f))
        {
            slendermanActive = true;
            gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
        }
        else {
            Teleport();
        }    
    }
}
