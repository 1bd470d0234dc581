/*
 * Drives a stalker that closes in on the player only while it has a clear line to them and they
 * are not looking at it. It teleports toward the player on a timer or when it falls too far
 * behind, and ends the game within 4 units. Each frame Update measures distance, turns toward the
 * player, refreshes the shared canbeseen flag by raycast, moves, checks for a kill and then checks
 * both teleport triggers. A self-restarting coroutine raises the static aggressionLevel, and
 * ChangeProperties turns it into speed, teleport range and teleport interval.
 */
using UnityEngine;
using System.Collections;
using System;

public class HospiceSlenderMan : MonoBehaviour
{
    private const float FOV_RANAGE = 150.0f;
    private const float DISTANCE_FROM_PLAYER = 3.0f;
	private GameObject player;
    private bool isPlayerDeath;
    private HospiceLose lose;
    private bool canFollow;
    private HospiceJumpScare jumpScare;
    private bool inPursuitMode;
    /// <summary>
    /// Static, so every instance shares one value; Awake resets it to 15, so the first 12-second
    /// tick gives 16, in the 11 to 19 band.
    /// </summary>
    public static int aggressionLevel = 3;

    private float maxDistance = 90.0f;
    private float speed = 4.0f;
    private float teleportWaitTime = 7.0f;
    private bool slendermanActive = true;
    private float mindistance = 30.0f;
    private bool isSpeedDouble;
    private bool canTeleport;
    /// <summary>
    /// Static and rewritten by each ChaseThePlayer call, so with several instances the last one to
    /// update in a frame sets what the others read.
    /// </summary>
    public static bool canbeseen;
    private bool isWaiting;
    
    private int dir;

    public float distance;
    private float timeTest;
    /// <summary>
    /// Reset by Teleport and by every frame in which the ray reaches the player, so it measures
    /// unbroken unseen time.
    /// </summary>
    private float waitFrames;

    private float MDistance = 80.0f;

    /// <summary>
    /// Overrides the field initialisers, so mindistance starts at 40 rather than 30, and resets
    /// aggressionLevel for every instance because it is static.
    /// </summary>
    private void Awake()
    {
        gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
        dir = UnityEngine.Random.Range(0, 4);
        aggressionLevel = 15;
        maxDistance = 90.0f;
        speed = 4.0f;
        mindistance = 40.0f;
        teleportWaitTime = 7.0f;

    }
    private void Start()
    {
		player = GameObject.FindGameObjectWithTag("Player");
        lose = player.GetComponent<HospiceLose>();
        isPlayerDeath = false;
        jumpScare = player.gameObject.transform.FindChild("FPSCamera").GetComponent<HospiceJumpScare>();
        StartCoroutine("IncreaseAggressionLevel");
        Teleport();
    }

    private void Update()
    {
        // The teleport timer counts sixtieths of a second, so a wait of 7.0 gives 420.
        waitFrames += Time.deltaTime * 60f;
        distance = Vector3.Distance(player.transform.position, this.transform.position);
        // Aiming at the player's x and z at the stalker's own height turns it only around the
        // vertical axis, which is what lets Follow's forward step head straight at the player.
        transform.LookAt(new Vector3(player.transform.position.x, this.transform.position.y, player.transform.position.z), Vector3.up);
        ChaseThePlayer();

        Follow();

        KillPlayer();
        // Example: with teleportWaitTime 8 the stalker jumps once waitFrames passes 480, about 8
        // seconds without a line of sight, provided the player is not looking.
        if (waitFrames > (teleportWaitTime * 60) && !jumpScare.inFOV && !canbeseen)
        {
            waitFrames = 0;
            Teleport();
        }
        
        // Teleport clears waitFrames itself, so this jump also restarts the timed one.
        if (distance > maxDistance && !jumpScare.inFOV && !canbeseen)
        {
            Teleport();
        }
    }

    /// <summary>
    /// Steps 7 units along both x and z toward the player's quadrant: stalker at (0, 0) and player
    /// at (10, -20) moves it to (7, -7). If the player shares its x or z exactly, none of the four
    /// cases match and it stays put.
    /// </summary>
    private void Teleport()
    {
        waitFrames = 0;
        // Skipped while the player is looking, unless CheckValidLocation has just deactivated the
        // stalker to force a fresh jump.
        if (!jumpScare.inFOV || !slendermanActive)
        {
            if ((player.transform.position.x > this.transform.position.x && player.transform.position.z > this.transform.position.z))
            {
                this.transform.position = new Vector3(this.transform.position.x + 7, this.transform.position.y, this.transform.position.z + 7);
            }
            else if ((player.transform.position.x < this.transform.position.x && player.transform.position.z < this.transform.position.z))
            {
                this.transform.position = new Vector3(this.transform.position.x - 7, this.transform.position.y, this.transform.position.z - 7);
            }
            else if ((player.transform.position.x < this.transform.position.x && player.transform.position.z > this.transform.position.z))
            {
                this.transform.position = new Vector3(this.transform.position.x - 7, this.transform.position.y, this.transform.position.z + 7);
            }
            else if ((player.transform.position.x > this.transform.position.x && player.transform.position.z < this.transform.position.z))
            {
                this.transform.position = new Vector3(this.transform.position.x + 7, this.transform.position.y, this.transform.position.z - 7);
                // Only this quadrant checks the landing spot for ground.
                CheckValidLocation();

            }
        }
    }

    /// <summary>
    /// Casts from about head height and one unit ahead, up to 125 units, so any collider in between
    /// blocks the sighting.
    /// </summary>
    private void ChaseThePlayer()
    {
        RaycastHit hit;
        Vector3 direction = player.transform.position - transform.position;
        Physics.Raycast(transform.position + Vector3.up * 1.75f + transform.forward, direction, out hit, 125.0f);

        // A miss leaves hit at its default with a null collider, which counts as not seen.
        if (hit.collider && hit.collider.transform == player.transform)
        {
                canbeseen = true;
                waitFrames = 0;
            

        }
        else
        {
            canbeseen = false;
        }
    }
    /// <summary>
    /// Moves only while it can see the player and the player is not looking at it, so watching it
    /// freezes it in place.
    /// </summary>
    private void Follow()
    {
        if ((canbeseen && !jumpScare.inFOV && !isPlayerDeath && slendermanActive))
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
    }

    private void DetectPlayer()
    {
        if (player == null)
        {
            return;
        }
        if (this.isPlayerDeath == true)
        {
            return;
        }
    }


    /// <summary>
    /// Runs every frame while within 4 units, calling DeathSequance again each time.
    /// </summary>
    private void KillPlayer()
    {
        if (distance <= 4.0f && slendermanActive)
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
    /// Restarts itself by name after each wait, so the level climbs by one every 12 seconds while
    /// the component runs.
    /// </summary>
    private IEnumerator  IncreaseAggressionLevel()
    {
        yield return  new WaitForSeconds(12.0f);
        aggressionLevel++;
        ChangeProperties();
        StopCoroutine("IncreaseAggressionLevel");
        StartCoroutine("IncreaseAggressionLevel");
    }
  
    /// <summary>
    /// Bands are open at both ends: a level exactly on a multiple of 10, at or below 10, or at or
    /// above 120 matches no case and keeps the previous values. Example: 16 gives speed 6,
    /// maxDistance 70 and an 8-second wait, and reaching 20 keeps those until 21.
    /// </summary>
    private void ChangeProperties()
    {
        if (aggressionLevel < 20 && aggressionLevel > 10)
        {
            speed = 6.0f;
            maxDistance = 70.0f;
            teleportWaitTime = 8.0f;
            mindistance = 30.0f;
        }
        else if (aggressionLevel > 20 && aggressionLevel < 30)
        {
            speed = 8.0f;
            maxDistance = 65.0f;
            teleportWaitTime = 7.0f;
            mindistance = 25.0f;
        }
        else if (aggressionLevel > 30 && aggressionLevel < 40)
        {
            speed = 10.0f;
            maxDistance = 50.0f;
            teleportWaitTime = 6.5f;
            mindistance = 20.0f;
        }
        else if (aggressionLevel > 40 && aggressionLevel < 50)
        {
            speed = 10.0f;
            maxDistance = 45.0f;
            teleportWaitTime = 6.0f;
            mindistance = 16.0f;
        }
        else if (aggressionLevel > 50 && aggressionLevel < 60)
        {
            speed = 12.0f;
            maxDistance = 40.0f;
            teleportWaitTime = 5.5f;
            mindistance = 15.0f;
        }
        else if (aggressionLevel > 60 && aggressionLevel < 70)
        {
            speed = 16.0f;
            maxDistance = 30.0f;
            teleportWaitTime = 5.0f;
            mindistance = 12.0f;
        }
        else if (aggressionLevel > 70 && aggressionLevel < 80)
        {
            speed = 16.0f;
            maxDistance = 30.0f;
            teleportWaitTime = 4.5f;
            mindistance = 8.0f;
        }
        else if (aggressionLevel > 80 && aggressionLevel < 90)
        {
            speed = 16.0f;
            maxDistance = 25.0f;
            teleportWaitTime = 4.0f;
            mindistance = 8.0f;
        }
        else if (aggressionLevel > 90 && aggressionLevel < 100)
        {
            speed = 17.0f;
            maxDistance = 25.0f;
            teleportWaitTime = 4.0f;
            mindistance = 8.0f;
        }
        else if (aggressionLevel > 100 && aggressionLevel < 110)
        {
            speed = 18.0f;
            maxDistance = 25.0f;
            teleportWaitTime = 3.5f;
            mindistance = 8.0f;
        }
        else if (aggressionLevel > 110 && aggressionLevel < 120)
        {
            speed = 20.0f;
            maxDistance = 18.0f;
            teleportWaitTime = 2.0f;
            mindistance = 8.0f;
        }
    }

    /// <summary>
    /// If the player is looking, hides and deactivates the stalker and jumps again; the downward
    /// ray then reactivates it only over ground within 10 units, otherwise it jumps once more.
    /// </summary>
    private void CheckValidLocation()
    {   
        if (jumpScare.inFOV)
        {
            this.slendermanActive = false;
            gameObject.transform.FindChild("U3DMesh").renderer.enabled = false;
            Teleport();
        }

        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 10.0f))
        {
            this.slendermanActive = true;
            gameObject.transform.FindChild("U3DMesh").renderer.enabled = true;
        }
        else
        {
            Teleport();
        }
    }
}
