/*
 * Tracks the player's sanity while the object tagged SlenderMan is in view, and ends the game when
 * sanity runs out. Each frame it looks for the enemy, casts a ray when the enemy lies within 60
 * degrees of the camera's forward, and drains sanity by distance band. A self-restarting coroutine
 * refills sanity while the enemy is out of view or ClausSlenderMan.canbeseen is false. Sanity sets
 * the SanitySound volume and the NoiseAndGrain intensity, and reaching zero hands control to
 * ClausLose.
 */
using UnityEngine;
using System.Collections;

public class ClausJumpScare : MonoBehaviour
{
    private const float SOUND_DELAY_TIME = 10f;
    private const float DISTANCE_FROM_ENIMEY = 3f;
    private const float FOV_RANAGE = 60f;

    private AudioSource audioSource;
    /// <summary>
    /// isSoundPlayed and timecount form the scare cooldown. After the scare sound plays, timecount
    /// adds up seconds until it passes SOUND_DELAY_TIME, then both reset.
    /// </summary>
    private bool isSoundPlayed;
    private float timecount;

    private MaleStaminaSystem maleStaminaSystem;
    private FemaleStaminaSystem femaleStaminaSystem;

    /// <summary>
    /// Runs from 100 down to 0, where death is triggered. It can end slightly below 0, because the
    /// decrease checks only that the value is positive first.
    /// </summary>
    float sanityLevel = 100.0f;
    private AudioSource audioSounceSanity;

    public bool inFOV;
    /// <summary>
    /// Starts at 1 second for the first recovery tick. It becomes 0.05 seconds at the first tick
    /// that recovers, and stays there.
    /// </summary>
    private float recoverTime = 1.0f;
    private ClausLose lose;
    private bool isDead;
    private NoiseAndGrain noiseAndGrain;
    private AudioSource audioSourceWarning;
    private GameObject slenderManObj;
    private ClausSlenderMan slenderman;
    private bool isWarn;
    private bool nowShow;

    void Start()
    {
        maleStaminaSystem = gameObject.transform.parent.GetComponent<MaleStaminaSystem>();
        femaleStaminaSystem = gameObject.transform.parent.GetComponent<FemaleStaminaSystem>();
        audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
        noiseAndGrain = gameObject.GetComponent<NoiseAndGrain>();
        lose = gameObject.transform.parent.GetComponent<ClausLose>();
        audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();

        this.inFOV = false;

        StartCoroutine("RecoverSanityLevel");
        isDead = false;
    }

    void Update()
    {
        // Runs before the isDead check, so the sanity sound keeps tracking. For example, sanity 40
        // gives volume 0.6.
        audioSounceSanity.volume = 1.0f - sanityLevel / 100.0f;

        if (isDead) { return; }

        CountTimeWhenSoundPlayed();
        DetectEnimey();
        CheckSanityLevel();

        if (slenderManObj != null)
        {
            float distance = Vector3.Distance(slenderManObj.transform.position, gameObject.transform.position);

            // Warning case: the enemy is outside the view cone, flagged visible and within 20
            // units, for example just behind the player.
            if (!inFOV && ClausSlenderMan.canbeseen && distance < 20.0f)
            {
                ShowStaticHUD();
            }
        }
    }
    void DetectEnimey()
    {
        if (slenderManObj == null)
        {
            slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
            if (slenderManObj == null) { return; }
            slenderman = slenderManObj.GetComponent<ClausSlenderMan>();
        }
        RaycastHit hit;
        Vector3 difference = slenderManObj.transform.position - gameObject.transform.position;

        // inFOV depends on the angle alone, so it is true even when the ray below is blocked.
        if (Vector3.Angle(difference, gameObject.transform.forward) < FOV_RANAGE)
        {
            this.inFOV = true;
            // The ray starts 1.75 units up and one unit ahead of the camera and reaches 125 units.
            // Only a hit on the SlenderMan tag counts, so cover stops the drain.
            if (Physics.Raycast(gameObject.transform.position + Vector3.up * 1.75f + gameObject.transform.forward,
                    difference, out hit, 125))
            {
                if (hit.collider.gameObject.tag.Equals("SlenderMan"))
                {
                    float distance = Vector3.Distance(hit.collider.gameObject.transform.position, gameObject.transform.position);
                    // Distance bands: up to 15 units scares and drains fast, up to 30 drains fast,
                    // up to 90 drains slowly, and beyond that nothing happens.
                    if (distance <= 15.0f)
                    {
                        PlaySound();
                        DecreaseSanitiyLevel(true);
                    }
                    else if (distance <= 30.0f)
                    {
                        DecreaseSanitiyLevel(true);
                    }
                    else if (distance <= 90.0f)
                    {
                        DecreaseSanitiyLevel(false);
                    }
                }
            }
        }
        else
        {
            this.inFOV = false;
        }
    }
    void PlaySound()
    {
        // timecount is zero only before the first scare or after the cooldown reset, so the scare
        // plays at most about once every 10 seconds.
        if (!isSoundPlayed && timecount == 0)
        {
            audioSource.Play();
            ReFilledStamima();
            isSoundPlayed = true;
        }
    }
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
    /// <summary>
    /// Applied once per frame while the enemy is seen, so the drain depends on frame rate. At 60
    /// frames per second, 0.35 drains about 21 per second and 0.20 about 12.
    /// </summary>
    void DecreaseSanitiyLevel(bool IsVeryClose)
    {
        if (IsVeryClose)
        {
            if (sanityLevel > 0)
            {
                sanityLevel -= 0.35f;
            }
        }
        else
        {
            if (sanityLevel > 0)
            {
                sanityLevel -= 0.20f;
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
        // Recovery halts only while the enemy is both in the view cone and flagged visible. At one
        // point per 0.05 seconds, a full refill from 0 takes 5 seconds.
        if (!inFOV || !ClausSlenderMan.canbeseen)
        {
            recoverTime = 0.05f;
            if (sanityLevel < 100)
            {
                sanityLevel = Mathf.Min(sanityLevel + 1, 100);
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
        // Maps sanity 100 to intensity 0 and sanity 0 to intensity 2. For example, sanity 40 gives
        // 1.2.
        noiseAndGrain.intensityMultiplier = 2.0f - (sanityLevel / 100.0f) * 2.0f;
    }

    void OnGUI()
    {
        if (isWarn && nowShow)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("noise_000000") as Texture2D);
        }
    }

    void ShowStaticHUD()
    {
        // nowShow stays true for the 0.15 second flash plus 15 more seconds, so a new warning can
        // start only about every 15 seconds.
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
        yield return new WaitForSeconds(0.15f);
        isWarn = false;
        StopCoroutine("ClearWarning");
        StartCoroutine("WaitFor15Sec");
    }
    IEnumerator WaitFor15Sec()
    {
        yield return new WaitForSeconds(15.0f);
        nowShow = false;
        StopCoroutine("WaitFor15Sec");
    }
}
