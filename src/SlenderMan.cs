using UnityEngine;
using System.Collections;

/// <summary>
/// Stalker of the first level, spawned from "Prefabs/Slender": it faces the player, follows
/// while it sees the player and the player is not looking, teleports toward the player when
/// unseen, grows more aggressive every few seconds and kills within 4 units.
/// </summary>
public class SlenderMan : MonoBehaviour
{

    private GameObject player;
    private bool isPlayerDeath;
    private Lose lose;
    private JumpScare jumpScare;
    private float maxDistance = 90;
    public static bool canbeseen = false;
    private float speed = 4;
    public float distance;
    private float teleportWaitTime = 7;
    private bool slendermanActive = true;
    private float waitFrames = 0;
    /// <summary>
    /// Static, so it is shared by every SlenderMan and kept across scenes. Awake sets it to 15, so
    /// the initializer's 3 holds only until the first Awake.
    /// </summary>
    public static int aggressionLevel = 3;

    void Awake() {
        (transform.gameObject.transform.FindChild("U3DMesh")).renderer.enabled = true;
        aggressionLevel = 15;
        maxDistance = 90;
        speed = 4;
        teleportWaitTime = 7;
        
    }
    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        lose = player.GetComponent<Lose>();
        isPlayerDeath = false;
        jumpScare = (player.gameObject.transform.FindChild("FPSCamera")).GetComponent<JumpScare>();
        StartCoroutine("IncreaseAggressionLevel");
        Teleport();
    }

    void Update()
    {
        // Counts sixtieths of a second at any frame rate, matching teleportWaitTime * 60 below: 7
        // s gives 420.
        waitFrames += Time.deltaTime * 60f;
        distance = Vector3.Distance(player.transform.position, transform.position);


        // Aimed at the player at its own height, so it turns only about the vertical axis and
        // Follow's forward move stays level.
        transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z), Vector3.up);


        ChaseThePlayer();
        Follow();
        KillPlayer();
        // ChaseThePlayer zeroes the count whenever it sees the player, so this timer runs only
        // while it has no sight of the player.
        if (waitFrames > (teleportWaitTime * 60) && !jumpScare.inFOV&& !canbeseen)
        {
            waitFrames = 0;
            //teleport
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
        if (!jumpScare.inFOV || !slendermanActive)
        {
            // teleport Q1
            if (player.transform.position.x > transform.position.x)
            {
                if (player.transform.position.z > transform.position.z)
                {
                    transform.position = new Vector3(transform.position.x + 7, transform.position.y, transform.position.z + 7);
                    return;
                }
            }

            if (player.transform.position.x < transform.position.x)
            {
                if (player.transform.position.z < transform.position.z)
                {
                    transform.position = new Vector3(transform.position.x - 7, transform.position.y, transform.position.z - 7);
                    return;
                }
            }

            if (player.transform.position.x < transform.position.x)
            {
                if (player.transform.position.z > transform.position.z)
                {
                    transform.position = new Vector3(transform.position.x - 7, transform.position.y, transform.position.z + 7);
                    return;
                }
            }

            if (player.transform.position.x > transform.position.x)
            {
                if (player.transform.position.z < transform.position.z)
                {
                    transform.position = new Vector3(transform.position.x + 7, transform.position.y, transform.position.z - 7);
                    CheckValidLocation();
                }
            }
        }
    }

    void ChaseThePlayer()
    {
        RaycastHit hit;
        Vector3 fwd = player.transform.position - transform.position;

        // Starts 1.75 up and one unit ahead, aims along the feet-to-feet offset and reaches 125
        // units. Anything hit before the player counts as unseen.
        Physics.Raycast(transform.position + Vector3.up * 1.75f + transform.forward, fwd, out hit, 125);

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


    void Follow()
    {
        if (canbeseen && !jumpScare.inFOV && !isPlayerDeath && slendermanActive == true)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }

    }

    void KillPlayer()
    {
        if (distance <= 4 && slendermanActive == true)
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
        // One step per 13 s: from 15 it reaches 21 after 78 s.
        yield return new WaitForSeconds(13);

        aggressionLevel++;
        ChangeProperties();

        // Stopping by name also stops this running call. The fresh one starts after it, so exactly
        // one copy keeps running.
        StopCoroutine("IncreaseAggressionLevel");
        StartCoroutine("IncreaseAggressionLevel");
    }

    void ChangeProperties()
    {
        
        // Bounds are exclusive. At 10 or less, at 20, 30 and so on up to 110, and from 120 up, no
        // branch matches and the values stay as they were.
        if (aggressionLevel < 20 && aggressionLevel > 10)
        {
            speed = 5;
            maxDistance = 80;
            teleportWaitTime = 8.5f;

        }else if(aggressionLevel > 20 && aggressionLevel < 30) {
            speed = 6;
            maxDistance = 75;
            teleportWaitTime = 8.0f;

        }else if(aggressionLevel > 30 && aggressionLevel < 40) {
            speed = 8;
            maxDistance = 60;
            teleportWaitTime = 7.0f;

        }else if(aggressionLevel > 40 && aggressionLevel < 50) {
            speed = 8;
            maxDistance = 55;
            teleportWaitTime = 6.0f;

        }else if(aggressionLevel > 50 && aggressionLevel < 60) {
            speed = 10;
            maxDistance = 45;
            teleportWaitTime = 5.5f;

        }else if(aggressionLevel > 60 && aggressionLevel < 70) {
            speed = 13;
            maxDistance = 30;
            teleportWaitTime = 5.0f;

        }else if(aggressionLevel > 70 && aggressionLevel < 80) {
            speed = 16;
            maxDistance = 30;
            teleportWaitTime = 4.0f;

        }else if(aggressionLevel > 80 && aggressionLevel < 90) {
            speed = 16;
            maxDistance = 25;
            teleportWaitTime = 3.5f;

        }else if(aggressionLevel > 90 && aggressionLevel < 100) {
            speed = 17;
            maxDistance = 25;
            teleportWaitTime = 3.5f;

        }else if(aggressionLevel > 100 && aggressionLevel < 110) {
            speed = 18;
            maxDistance = 25;
            teleportWaitTime = 3.0f;

        }else if(aggressionLevel > 110 && aggressionLevel < 120) {
            speed = 18;
            maxDistance = 25;
            teleportWaitTime = 3.0f;

        }

    }

    void CheckValidLocation()
    {

        if (jumpScare.inFOV)
        {
            slendermanActive = false;
            (transform.gameObject.transform.FindChild("U3DMesh")).renderer.enabled = false;
            Teleport();
        }

        RaycastHit hit;
        // Active and visible only with ground within 10 units below; otherwise it teleports again.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 10))
        {
            slendermanActive = true;
            (transform.gameObject.transform.FindChild("U3DMesh")).renderer.enabled = true;
        }
        else Teleport();
    }




}
