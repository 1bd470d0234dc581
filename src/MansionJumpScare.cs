/*
 * Tracks the player's sanity from 0 to 100 on the camera: it drains while the stalker is inside
 * the view cone and a ray reaches it, and recovers otherwise, setting the sanity sound volume and
 * the noise-and-grain strength. At zero it hands over to MansionLose and stops its own updates.
 * Close sightings play a scare sound that refills stamina, with a 10-second cooldown. When
 * MansionSlenderMan.canbeseen is set and the stalker is out of view within 20 units, a static
 * overlay flashes at most once per 15 seconds.
 */
using UnityEngine;
using System.Collections;

public class MansionJumpScare : MonoBehaviour
{
    private const float SOUND_DELAY_TIME = 10.0f;
    private const float DISTANCE_FROM_ENIMEY = 3.0f;
    private const float FOV_RANAGE = 60.0f;

    private AudioSource audioSource;
    private bool isSoundPlayed;
    private float timecount;
    public bool inFOV;
    private float sanityLevel = 100.0f;
    private float recoverTime = 1.0f;
    private MansionLose lose;
    private bool isDead;
    private NoiseAndGrain noiseAndGrain;
    private AudioSource audioSourceWarning;
    private bool isWarn;

    private GameObject slenderManObj;
    private MansionSlenderMan slenderman;
    
    // Use this for initialization
    void Start()
    {
        maleStaminaSystem = this.gameObject.transform.parent.GetComponent<MaleStaminaSystem>();
        femaleStaminaSystem = this.gameObject.transform.parent.GetComponent<FemaleStaminaSystem>();
        audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>(); 
        noiseAndGrain = this.gameObject.GetComponent<NoiseAndGrain>();
        lose = this.gameObject.transform.parent.GetComponent<MansionLose>();
        audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();
        inFOV = false;
        StartCoroutine("RecoverSanityLevel");
        isDead = false;
    }
    AudioSource audioSounceSanity;
    private bool nowShow;
    // Update is called once per frame
    void Update()
    {
        // Set before the death check so it keeps following sanity; sanity 40 gives volume 0.6.
        audioSounceSanity.volume = 1.0f - (sanityLevel / 100.0f);

        if (isDead == true)
        {
            return;
        }

        CountTimeWhenSoundPlayed();
        DetectEnimey();
        CheckSanityLevel();

        if (slenderManObj != null)
        {
            float distance = Vector3.Distance(slenderManObj.transform.position, this.transform.position);
            if (inFOV == false && MansionSlenderMan.canbeseen && distance < 20)
            {
                ShowStaticHUD();
            }
        }
    }
    
    /// <summary>
    /// Looks the stalker up by tag each frame until a tagged object exists.
    /// </summary>
    private void DetectEnimey()
    {
        if (slenderManObj == null)
        {
            slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
            if (slenderManObj == null)
            {
                return;
            }
            slenderman = slenderManObj.GetComponent<MansionSlenderMan>();

        }

        RaycastHit hit;
   
            Vector3 toObject = slenderManObj.transform.position - this.transform.position;

            // inFOV depends only on the angle, within 60 degrees of forward, so it is true even
            // when walls hide the stalker; only the drain needs the ray to hit.
            if (Vector3.Angle(toObject, transform.forward) < FOV_RANAGE)
            {
                inFOV = true;
                if (Physics.Raycast(transform.position + Vector3.up * 1.75f + transform.forward, toObject, out hit, 125.0f))
                {
                    if (hit.collider.gameObject.tag.Equals("SlenderMan"))
                    {
                        float distance = Vector3.Distance(hit.collider.gameObject.transform.position, this.transform.position);
                        // Drain is per frame, not scaled by time: at 60 frames a second, 0.35 a
                        // frame empties full sanity in about 4.8 seconds.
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
                inFOV = false;
            }
    }

    /// <summary>
    /// timecount stays at 0 until the sound plays, then CountTimeWhenSoundPlayed counts it past 10
    /// seconds before another play is allowed.
    /// </summary>
    private void PlaySound()
    {
        if (!isSoundPlayed && timecount == 0.0f)
        {
            this.audioSource.Play();
            ReFilledStamima();
            isSoundPlayed = true;
        }
    }

    MaleStaminaSystem maleStaminaSystem;
    FemaleStaminaSystem femaleStaminaSystem;
    public void ReFilledStamima()
    {
        // Refills whichever stamina system the parent carries.
        if (maleStaminaSystem != null) maleStaminaSystem.runningTime = 0.0f;
        if (femaleStaminaSystem != null) femaleStaminaSystem.runningTime = 0.0f;
    }
    private void CountTimeWhenSoundPlayed()
    {
        if (isSoundPlayed)
        {

            if (timecount > SOUND_DELAY_TIME)
            {
                timecount = 0.0f;
                isSoundPlayed = false;
                return;
            }

            timecount += 1.0f * Time.deltaTime;
        }
    }

    private void DecreaseSanitiyLevel(bool IsVeryClose)
    {	
		if(IsVeryClose)
		{
			// The check comes before subtracting, so sanity can end slightly below 0, e.g. 0.1
			// becomes -0.25; the <= 0 test in CheckSanityLevel still catches it.
			if(sanityLevel > 0.0f)
			{
				sanityLevel-= 0.35f;
			}
		}
        else if (sanityLevel > 0.0f)
		{
			sanityLevel-= 0.2f;
        }
        NoiseAndGrainFading();
    }

    private void CheckSanityLevel() 
    {
        if (sanityLevel <= 0.0f)
        {
            DeathSequance();
        }
    }
    /// <summary>
    /// The first check waits 1 second; after the first recovery the interval stays 0.05 seconds, so
    /// +1 per step gives 20 sanity a second up to 100. Recovery pauses only while inFOV and
    /// MansionSlenderMan.canbeseen are both true.
    /// </summary>
    IEnumerator RecoverSanityLevel()
    {
        yield return new WaitForSeconds(this.recoverTime);
        if (inFOV == false || MansionSlenderMan.canbeseen == false)
        {
            recoverTime = 0.05f;
			if(sanityLevel < 100.0f)
			{
				sanityLevel = Mathf.Min(sanityLevel + 1f, 100.0f);
			}
            NoiseAndGrainFading();
        }
        StopCoroutine("RecoverSanityLevel");
        StartCoroutine("RecoverSanityLevel");
    }

    private void DeathSequance()
    {
        isDead = true;
        lose.SanityLossDeathSequance();

    }

    private void NoiseAndGrainFading()
    {
        // Sanity 100 gives 0, 50 gives 1 and 0 gives 2.
        noiseAndGrain.intensityMultiplier = 2.0f - (this.sanityLevel / 100.0f) * 2.0f;
    }

    void OnGUI()
    {
        if (this.isWarn == true && this.nowShow == true)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("noise_000000") as Texture2D);
        }
    }


    /// <summary>
    /// nowShow blocks new flashes; ClearWarning hides the overlay after 0.15 seconds and
    /// WaitFor15Sec clears nowShow 15 seconds later.
    /// </summary>
    private void ShowStaticHUD()
    {
        if (nowShow == false)
        {
            isWarn = true;
            nowShow = true;
            PlayWaringSound();
            StartCoroutine("ClearWarning");
        }
    }
    private void PlayWaringSound()
    {
        this.audioSourceWarning.Play();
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
