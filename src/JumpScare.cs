/*
 * Runs a sanity meter for the player's view object. Each frame Update looks for the object tagged
 * SlenderMan, and when it lies inside a 60-degree cone and a ray reaches it, drains sanity by
 * distance band and may play a scare sound that also resets stamina. A looping coroutine restores
 * sanity when the enemy is out of view, and the level drives grain intensity and a sanity sound's
 * volume; at zero, the parent's Lose runs its death sequence. When the enemy is near but outside
 * the cone, a brief static flash and a warning sound play, at most about once per 15 seconds.
 */
using UnityEngine;
using System.Collections;

public class JumpScare : MonoBehaviour {
    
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
    private Lose lose;
    private bool isDead;
    private NoiseAndGrain noiseAndGrain;
    private AudioSource audioSourceWarning;
    private GameObject slenderManObj;
    private SlenderMan slenderman;
    private bool isWarn;
    private bool nowShow;
    
    // Use this for initialization
	void Start () {

        // The parent carries either stamina system plus Lose; ReFilledStamima checks both stamina
        // fields for null.
        maleStaminaSystem = this.gameObject.transform.parent.GetComponent<MaleStaminaSystem>();
        femaleStaminaSystem = this.gameObject.transform.parent.GetComponent<FemaleStaminaSystem>();
	    // ScareSound, SanitySound and WarningSound must exist in the scene for these lookups.
	    audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
        noiseAndGrain = this.gameObject.GetComponent<NoiseAndGrain>();
        lose = this.gameObject.transform.parent.GetComponent<Lose>();
        audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();

        inFOV = false;
        StartCoroutine("RecoverSanityLevel");
        isDead = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Runs before the isDead return: sanity 100 gives volume 0, sanity 40 gives 0.6.
        audioSounceSanity.volume = 1-(sanityLevel/100);
        if (isDead)
        {
            return;
        }
        
	    CountTimeWhenSoundPlayed();
        DetectEnimey();
        CheckSanityLevel();  
       if( slenderManObj != null )
        {
            float distance = Vector3.Distance(slenderManObj.transform.position, transform.position);
	        // Here the enemy is within 20 units but outside the view cone.
	        if ( inFOV == false && SlenderMan.canbeseen && distance < 20f)
            {
                    ShowStaticHUD();
            }          
	    }
	}
    void DetectEnimey()
    {
        if (slenderManObj == null)
        {
            // Searched every frame until an object with the tag exists, so an enemy spawned later
            // is picked up.
            slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
            if (slenderManObj == null)
            {
                return;
            }
            else
            {
                slenderman = slenderManObj.GetComponent<SlenderMan>();
            }
        }
       
        RaycastHit hit;
        Vector3 direction = slenderManObj.transform.position - transform.position;
        // Vector3.Angle is 0 to 180 degrees in 3D, so this is a 120-degree cone around forward.
        if ( Vector3.Angle(direction, transform.forward) < FOV_RANAGE)
        {
            
            // Set from the angle alone, before the ray test, so a blocked line of sight still
            // counts as in view for RecoverSanityLevel.
            inFOV = true;
            // The ray starts 1.75 up and one unit ahead but aims along direction measured from the
            // pivot; only the first collider hit is checked.
            if (Physics.Raycast(transform.position + Vector3.up * 1.75f + transform.forward, direction, out hit, 125f))
            {
                if (hit.collider.gameObject.tag.Equals("SlenderMan"))
                {
                    float distance = Vector3.Distance(hit.collider.gameObject.transform.position, transform.position);
                    
                    // Applied every frame: within 15 it scares and drains 0.35, within 30 drains
                    // 0.35, within 90 drains 0.2, beyond 90 nothing. At 60 fps, 0.35 per frame
                    // empties 100 sanity in about 4.8 s.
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
        // timecount is 0 only before the first scare or after CountTimeWhenSoundPlayed resets it,
        // so scares are at least 10 s apart.
        if (isSoundPlayed == false && timecount == 0)
        {
            audioSource.Play();
            ReFilledStamima();
            isSoundPlayed = true;
        }
    }
    /// <summary>
    /// Clears the stamina timer on whichever stamina system the parent carries.
    /// </summary>
    public void ReFilledStamima() {
        if (maleStaminaSystem != null) maleStaminaSystem.runningTime = 0;
        if (femaleStaminaSystem != null) femaleStaminaSystem.runningTime = 0;
    }
        
    void CountTimeWhenSoundPlayed()
    {
        if(isSoundPlayed)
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
            if (sanityLevel > 0)
            {
                // The guard is checked before subtracting, so sanity can go a little below zero,
                // for example 0.2 becomes -0.15; CheckSanityLevel tests for <= 0.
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
        // Recovery runs when the enemy is outside the cone or cannot be seen. The first wait is 1
        // s, then 0.05 s per tick, adding 20 sanity a second.
        if (inFOV == false || SlenderMan.canbeseen == false)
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
        // Maps sanity 100 to 0, 50 to 1 and 0 to 2.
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
        // nowShow blocks repeats until WaitFor15Sec clears it; the flash itself lasts 0.15 s
        // through isWarn.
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

        yield return new WaitForSeconds(15f);
        nowShow = false;

        StopCoroutine("WaitFor15Sec");
    }
}
