/*
 * Tracks the player's sanity in the street scene against the enemy tagged SlenderMan. Update looks
 * for it, treats it as watched when it is within 60 degrees of forward and the first ray hit is
 * the enemy, and subtracts sanity per frame by distance; the closest band also plays a scare and
 * zeroes stamina. RecoverSanityLevel repeats itself to add sanity back while the enemy is
 * unwatched or not visible, and sanity sets grain strength and the sanity sound's volume. Reaching
 * zero hands off to StreetLose, and an enemy close behind triggers a short static flash.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Street-scene copy of the sanity and scare logic; uses StreetLose, StreetSlenderMan and the
/// player's stamina.
/// </summary>
public class StreetJumpScare : MonoBehaviour
{

    private AudioSource audioSource;
    private bool isSoundPlayed;
    private float timecount;
    private const float SOUND_DELAY_TIME = 10f;
    private const float DISTANCE_FROM_ENIMEY = 3f;
    private const float FOV_RANAGE = 60.00f;
    private MaleStaminaSystem maleStaminaSystem;
    private FemaleStaminaSystem femaleStaminaSystem;
    private AudioSource audioSounceSanity;
    public bool inFOV;
    private float sanityLevel = 100f;
    private float recoverTime = 1.0f;
    private StreetLose lose;
    private bool isDead;
    private NoiseAndGrain noiseAndGrain;
    private AudioSource audioSourceWarning;
    private GameObject slenderManObj;
    private StreetSlenderMan slenderman;
    private bool isWarn;
    private bool nowShow;

    // Use this for initialization
    void Start()
    {

        // Either stamina component may be absent from the parent; StreetLose must be present for
        // the death call.
        maleStaminaSystem = this.gameObject.transform.parent.GetComponent<MaleStaminaSystem>();
        femaleStaminaSystem = this.gameObject.transform.parent.GetComponent<FemaleStaminaSystem>();
        // Each is found by name once, so the sound objects need to be in the scene at Start.
        audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
        noiseAndGrain = this.gameObject.GetComponent<NoiseAndGrain>();
        lose = this.gameObject.transform.parent.GetComponent<StreetLose>();
        audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();

        inFOV = false;
        StartCoroutine("RecoverSanityLevel");
        isDead = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Updated even after death. Volume is 1 minus sanity/100, so sanity 25 plays at 0.75.
        audioSounceSanity.volume = 1 - (sanityLevel / 100);
        if (isDead)
        {
            return;
        }

        // The cooldown runs first, then detection, then the zero check, so one frame's drain can
        // trigger death in that same frame.
        CountTimeWhenSoundPlayed();
        DetectEnimey();
        CheckSanityLevel();
        if (slenderManObj != null)
        {
            float distance = Vector3.Distance(slenderManObj.transform.position, transform.position);
            // Flash condition: not in the cone, StreetSlenderMan.canbeseen set, and closer than 20
            // units.
            if (inFOV == false && StreetSlenderMan.canbeseen && distance < 20f)
            {
                ShowStaticHUD();
            }
        }
    }
    void DetectEnimey()
    {
        if (slenderManObj == null)
        {
            // Null until the enemy is spawned; the search repeats each frame until then.
            slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
            if (slenderManObj == null)
            {
                return;
            }
            else
            {
                slenderman = slenderManObj.GetComponent<StreetSlenderMan>();
            }
        }

        RaycastHit hit;
        Vector3 direction = slenderManObj.transform.position - transform.position;
        // An angle below 60 means within 60 degrees of forward on any side, pitch included.
        if (Vector3.Angle(direction, transform.forward) < FOV_RANAGE)
        {

            // Set from the angle alone, so with a wall in between no sanity drains, yet recovery
            // still waits while StreetSlenderMan.canbeseen is true.
            inFOV = true;
            // The range is 125; any object nearer than the enemy on this ray stops the hit from
            // counting.
            if (Physics.Raycast(transform.position + Vector3.up * 1.75f + transform.forward, direction, out hit, 125f))
            {
                if (hit.collider.gameObject.tag.Equals("SlenderMan"))
                {
                    float distance = Vector3.Distance(hit.collider.gameObject.transform.position, transform.position);

                    // Distance bands, applied every frame: at 10 units it scares and costs 0.35,
                    // at 20 units it costs 0.35, at 60 units 0.2, and at 100 units nothing.
                    if (distance <= 15f)
                    {
                        PlaySound();
                        DecreaseSanitiyLevel(true);
                    }
                    else if (distance <= 30f)
                    {
                        DecreaseSanitiyLevel(true);
                    }
                    else if (distance <= 90f)
                    {
                        DecreaseSanitiyLevel(false);
                    }
                }
            }
        }
        else
        {
            inFOV = false;
        }
    }
    void PlaySound()
    {
        // Requires both the flag clear and the timer back at 0, which CountTimeWhenSoundPlayed
        // does once more than 10 s have passed.
        if (isSoundPlayed == false && timecount == 0)
        {
            audioSource.Play();
            ReFilledStamima();
            isSoundPlayed = true;
        }
    }
    /// <summary>
    /// Clears the timer of whichever stamina system the player carries.
    /// </summary>
    public void ReFilledStamima()
    {
        if (maleStaminaSystem != null) maleStaminaSystem.runningTime = 0;
        if (femaleStaminaSystem != null) femaleStaminaSystem.runningTime = 0;
    }

    void CountTimeWhenSoundPlayed()
    {
        if (isSoundPlayed)
        {
            if (timecount > SOUND_DELAY_TIME)
            {
                timecount = 0;
                isSoundPlayed = false;
            }
            else
            {
                timecount += 1 * Time.deltaTime;
            }
        }
    }
    void DecreaseSanitiyLevel(bool IsVeryClose)
    {
        if (IsVeryClose)
        {
            // Checked before subtracting, so a value of 0.1 ends at -0.25 and still counts as
            // death.
            if (sanityLevel > 0)
            {
                sanityLevel -= 0.35f;
            }
        }
        else
        {
            if (sanityLevel > 0)
            {
                sanityLevel -= 0.2f;
            }
        }
        NoiseAndGrainFading();
    }
    void CheckSanityLevel()
    {
        if (sanityLevel <= 0)
        {
            DeathSequance();
        }
    }
    IEnumerator RecoverSanityLevel()
    {
        yield return new WaitForSeconds(recoverTime);
        // The opening wait is 1 s; after the first recovery tick it stays 0.05 s, so sanity climbs
        // 20 per second, capped at 100.
        if (inFOV == false || StreetSlenderMan.canbeseen == false)
        {
            recoverTime = 0.05f;
            if (sanityLevel < 100)
            {
                sanityLevel = Mathf.Min(sanityLevel + 1f, 100);
            }
            NoiseAndGrainFading();
        }

        StopCoroutine("RecoverSanityLevel");
        StartCoroutine("RecoverSanityLevel");
    }
    void DeathSequance()
    {
        isDead = true;
        lose.SanityLossDeathSequance();
    }

    void NoiseAndGrainFading()
    {
        // Sanity 100 gives 0, 75 gives 0.5 and 0 gives 2.
        noiseAndGrain.intensityMultiplier = 2 - (sanityLevel / 100) * 2;
    }

    void OnGUI()
    {
        if (isWarn && nowShow)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),
            Resources.Load("noise_000000") as Texture2D);
        }
    }
    void ShowStaticHUD()
    {
        // The full-screen static shows for 0.15 s, then nowShow stays set for 15 s more before
        // another flash can start.
        if (!nowShow)
        {
            isWarn = true;
            nowShow = true;
            PlayWaringSound();
            StartCoroutine("ClearWarning");
        }
    }
    void PlayWaringSound()
    {
        audioSourceWarning.Play();
    }
    IEnumerator ClearWarning()
    {
        yield return new WaitForSeconds(.15f);
        isWarn = false;
        StopCoroutine("ClearWarning");
        StartCoroutine("WaitFor15Sec");
    }
    IEnumerator WaitFor15Sec()
    {

        yield return new WaitForSeconds(15);
        nowShow = false;

        StopCoroutine("WaitFor15Sec");
    }
}
