/*
 * Drives the pursuer. It always faces the player, and it moves toward them only while it has line
 * of sight and the player is not facing it. It hops 7 units diagonally toward the player when it
 * lacks line of sight and the player is not facing it, and either its teleport delay has passed or
 * it is beyond maxDistance. The static canbeseen is published for ChristmasJumpScare, and
 * jumpScare.inFOV is read back each frame. The static aggressionLevel, also raised by
 * ChristmasPageCollecting, climbs by one every eight seconds and selects speed, range and teleport
 * delay in ChangeProperties. Within 4.5 units, the kill is handed to ChristmasLose.
 */
using UnityEngine;
using System.Collections;

public class ChristmasSlenderMan : MonoBehaviour
{

    /// <summary>
    /// Beyond this distance, while unseen, the pursuer hops toward the player.
    /// </summary>
    private float maxDistance = 90f;

    private float speed = 4f;

    private const float FOV_RANAGE = 150f;
    private float teleportWaitTime = 7f;
    private const float DISTANCE_FROM_PLAYER = 3f;

    GameObject player;
    private bool isPlayerDeath;
    private ChristmasLose lose;
    private bool slendermanActive = true;
    private bool canFollow;
    private ChristmasJumpScare jumpScare;
    private bool inPursuitMode;

    /// <summary>
    /// Static, so it is shared with ChristmasPageCollecting, which adds 10 per present.
    /// </summary>
    public static int aggressionLevel = 3;

    private bool isSpeedDouble;
    private float mindistance = 30f;
    private bool canTeleport;
    /// <summary>
    /// Static line-of-sight flag, written each frame by ChaseThePlayer and read by
    /// ChristmasJumpScare.
    /// </summary>
    public static bool canbeseen;
    private bool isWaiting;
    /// <summary>
    /// Rolled in Awake: field initialisers that call Random.Range can throw in Unity.
    /// </summary>
    private int dir;
    public float distance;
    private float timeTest;
    /// <summary>
    /// Time since the last teleport or sighting, in sixtieths of a second.
    /// </summary>
    private float waitFrames;
    private float MDistance = 80f;

    void Awake()
    {
        gameObject.transform.FindChild("Djeda").renderer.enabled = true;
        dir = Random.Range(0, 4);
		// Overrides the static value, so presents collected before this object was created do not
		// carry over.
		aggressionLevel = 15;
		maxDistance = 90f;
		speed = 4f;
		mindistance = 40f;
		teleportWaitTime = 7f;
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        lose = player.GetComponent<ChristmasLose>();
        isPlayerDeath = false;
        jumpScare = player.gameObject.transform.FindChild("FPSCamera").GetComponent<ChristmasJumpScare>();
        StartCoroutine("IncreaseAggressionLevel");
        // The pursuer starts with a hop toward the player.
        Teleport();
    }

    void Update()
    {
        waitFrames += Time.deltaTime * 60f;
        distance = Vector3.Distance(player.transform.position, this.transform.position);
        // Yaw only: the target point keeps this object's own height, so it never tilts.
        transform.LookAt(new Vector3(player.transform.position.x, this.transform.position.y, player.transform.position.z), Vector3.up);
        ChaseThePlayer();
        Follow();
        KillPlayer();
		// Counted in sixtieths of a second; 7 seconds is 420.
		if(waitFrames > teleportWaitTime * 60f && !jumpScare.inFOV && !canbeseen)
		{
			waitFrames = 0;
			Teleport();
		}
		// This check has no timer. While out of range and unseen, the pursuer hops 7 units on x
		// and z every frame until it is back within maxDistance.
		if(distance > maxDistance && !jumpScare.inFOV && !canbeseen)
		{
			Teleport();
		}
    }

    void Teleport()
    {
        // Resetting here restarts the delay even when the hop is skipped because the player is
        // watching.
        waitFrames = 0;
        // An inactive pursuer, hidden by CheckValidLocation, may hop even while in view.
        if (!jumpScare.inFOV || !slendermanActive)
        {
			// Picks the diagonal quadrant that holds the player. For example, with the player at
			// (10, 10) and the pursuer at (0, 0), it moves to (7, 7). An exact tie on x or z
			// matches no branch, and it stays put.
			if(player.transform.position.x > this.transform.position.x && player.transform.position.z > this.transform.position.z){
				this.transform.position = new Vector3(this.transform.position.x +7,
					this.transform.position.y, this.transform.position.z +7);
			}
			else if(player.transform.position.x < this.transform.position.x && player.transform.position.z < this.transform.position.z){
				this.transform.position = new Vector3(this.transform.position.x -7,
					this.transform.position.y, this.transform.position.z -7);
			}
			else if(player.transform.position.x < this.transform.position.x && player.transform.position.z > this.transform.position.z){
				this.transform.position = new Vector3(this.transform.position.x -7,
					this.transform.position.y, this.transform.position.z +7);
			}
			else if(player.transform.position.x > this.transform.position.x && player.transform.position.z < this.transform.position.z){
				this.transform.position = new Vector3(this.transform.position.x+7,
					this.transform.position.y, this.transform.position.z -7);
				CheckValidLocation();
			}
        }
    }

    private void ChaseThePlayer()
    {
        RaycastHit hitInfo;
        Vector3 direction = player.transform.position - this.transform.position;
        // Cast from 1.75 units up and one unit ahead, toward the player's pivot, up to 125 units.
        // On a miss hitInfo keeps its default, and the collider check below covers that case.
        Physics.Raycast(transform.position + Vector3.up * 1.75f + transform.forward, direction, out hitInfo, 125.0f);
        if (hitInfo.collider && hitInfo.transform == player.transform)
        {
            canbeseen = true;
            // While the player is visible, the teleport timer is held at zero.
            waitFrames = 0;
        }
        else
        {
            canbeseen = false;
        }
    }
    private void Follow()
    {
        // Moves along its forward axis, which the LookAt in Update points at the player, only
        // while it sees the player and the player looks elsewhere.
        if (canbeseen && !jumpScare.inFOV && !isPlayerDeath && slendermanActive)
        {

            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
    }
    private void DetectPlayer()
    {
        if (player == null)
            return;

        if (isPlayerDeath)
            return;
    }

    private void KillPlayer()
    {
        // The threshold is 4.5 units. This runs every frame while in range and relies on
        // ChristmasLose ignoring repeated calls.
        if (distance <= (DISTANCE_FROM_PLAYER + 1.5f) && slendermanActive)
        {
            DeathSequance();
        }
    }

    private void DeathSequance()
    {
        isPlayerDeath = true;
        lose.SanityLossDeathSequance();
    }

    private IEnumerator IncreaseAggressionLevel()
    {
        // Adds 1 every 8 s. From 15 it reaches 16 after eight seconds, which switches to speed 6
        // and maxDistance 70. A present collected then lifts it to 26, and the next tick applies
        // speed 8.
        yield return new WaitForSeconds(8.0f);
        aggressionLevel += 1;
        ChangeProperties();
        StopCoroutine("IncreaseAggressionLevel");
        StartCoroutine("IncreaseAggressionLevel");
    }

	private void ChangeProperties(){

		// Each band excludes both ends. A level of exactly 20, 30, and so on up to 110, or one
		// above 119, matches no branch and keeps the previous settings.
		if(aggressionLevel < 20 && aggressionLevel > 10)
		{
			speed = 6.0f;
		    maxDistance = 70f;
		    teleportWaitTime = 7f;
			mindistance = 30f;
		}
		else if(aggressionLevel > 20 && aggressionLevel < 30)
		{
			speed = 8.0f;
			maxDistance = 55f;
			teleportWaitTime = 6f;
			mindistance = 25f;
		}
		else if(aggressionLevel > 30 && aggressionLevel < 40)
		{
			speed = 10.0f;
			maxDistance = 45f;
			teleportWaitTime = 5.5f;
			mindistance = 20f;
		}
		else if(aggressionLevel > 40 && aggressionLevel < 50)
		{
			speed = 10.0f;
			maxDistance = 35f;
			teleportWaitTime = 5f;
			mindistance = 16f;
		}
        else if (aggressionLevel > 50 && aggressionLevel < 60)
        {
            speed = 12.0f;
            maxDistance = 30f;
            teleportWaitTime = 5f;
            mindistance = 15f;
        }
        else if (aggressionLevel > 60 && aggressionLevel < 70)
        {
            speed = 16.0f;
            maxDistance = 25f;
            teleportWaitTime = 4.5f;
            mindistance = 12f;
        }
        else if (aggressionLevel > 70 && aggressionLevel < 80)
        {
            speed = 16.0f;
            maxDistance = 25f;
            teleportWaitTime = 3.5f;
            mindistance = 8f;
        }
        else if (aggressionLevel > 80 && aggressionLevel < 90)
        {
            speed = 16.0f;
            maxDistance = 20f;
            teleportWaitTime = 3.5f;
            mindistance = 8f;
        }
        else if (aggressionLevel > 90 && aggressionLevel < 100)
        {
            speed = 17.0f;
            maxDistance = 20f;
            teleportWaitTime = 3.5f;
            mindistance = 8f;
        }
        else if (aggressionLevel > 100 && aggressionLevel < 110)
        {
            speed = 18.0f;
            maxDistance = 20f;
            teleportWaitTime = 3f;
            mindistance = 8f;
        }
        else if (aggressionLevel > 110 && aggressionLevel < 120)
        {
            speed = 18.0f;
            maxDistance = 20f;
            teleportWaitTime = 3f;
            mindistance = 8f;
        }
	}

    private void CheckValidLocation()
    {
        // If the player can see the landing spot, the pursuer is hidden and marked inactive, which
        // lets Teleport hop again whatever the view.
        if (jumpScare.inFOV)
        {
            slendermanActive = false;
            gameObject.transform.FindChild("Djeda").renderer.enabled = false;
            Teleport();
        }

        RaycastHit hitinfo;
        // Looks for ground within 10 units below. On a hit the pursuer becomes active and visible
        // again; otherwise it hops once more.
        if (Physics.Raycast(transform.position, -Vector3.up, out hitinfo, 10))
        {
            slendermanActive = true;
            gameObject.transform.FindChild("Djeda").renderer.enabled = true;
        }
        else
        {
            Teleport();
        }
    }

}
