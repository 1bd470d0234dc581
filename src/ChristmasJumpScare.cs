/*
 * Tracks the player's sanity against the pursuer and triggers scares from the camera each frame.
 * DetectEnimey sets inFOV when the pursuer is within 60 degrees of the view direction, and drains
 * sanity by distance when an eye-level ray reaches it. RecoverSanityLevel refills sanity while the
 * player faces away or the pursuer has no line of sight. Sanity sets the sanity-sound volume and
 * the grain strength, and at zero the death is handed to ChristmasLose. The public inFOV is read
 * by ChristmasSlenderMan, whose static canbeseen is read here in turn.
 */
using UnityEngine;
using System.Collections;

public class ChristmasJumpScare : MonoBehaviour{
	private const float SOUND_DELAY_TIME = 10.0f;
	private const float DISTANCE_FROM_ENIMEY = 3.0f;
	private const float FOV_RANAGE = 60f;

	private AudioSource audioSource;
	private bool isSoundPlayed;
	private float timecount;
	private MaleStaminaSystem maleStaminaSystem;
	private FemaleStaminaSystem femaleStaminaSystem;

	private float sanityLevel = 100.0f;  //Higher is better
	private float recoverTime = 1.0f;
	private AudioSource audioSounceSanity;
	public bool inFOV;
	private ChristmasLose lose;
	private bool isDead;
	private NoiseAndGrain noiseAndGrain;
	private AudioSource audioSourceWarning;
	private GameObject slenderManObj;
	private ChristmasSlenderMan slenderman;
	private bool isWarn;
	private bool nowShow;

	void Start () {
		maleStaminaSystem = gameObject.transform.parent.GetComponent<MaleStaminaSystem>();
		femaleStaminaSystem = gameObject.transform.parent.GetComponent<FemaleStaminaSystem>();
		audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		noiseAndGrain = gameObject.GetComponent<NoiseAndGrain>();
		lose = gameObject.transform.parent.GetComponent<ChristmasLose>();
		audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();
		inFOV = false;
		StartCoroutine("RecoverSanityLevel");
		isDead = false;
	}

	void Update(){
		// Volume rises as sanity falls: sanity 100 gives 0, and sanity 40 gives 0.6.
		audioSounceSanity.volume = 1.0f - sanityLevel / 100.0f;

		if(isDead)
			return;

		CountTimeWhenSoundPlayed();
		DetectEnimey();
		CheckSanityLevel();

		// Static warning: the pursuer is within 20 units and has a clear line to the player, while
		// the player faces away from it.
		if(slenderManObj != null)
		{
			float distance = Vector3.Distance(slenderManObj.transform.position, this.transform.position);
			if(!inFOV && ChristmasSlenderMan.canbeseen && distance < 20.0f)
			{
				ShowStaticHUD();
			}

		}

	}

	private void DetectEnimey()
	{
		// The pursuer may not exist yet, so it is looked up by tag each frame until one is found.
		// Until then nothing below runs, and inFOV keeps its last value.
		if(slenderManObj == null)
		{
			slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
			if(slenderManObj == null)
				return;
			slenderman = slenderManObj.GetComponent<ChristmasSlenderMan>();
		}

		RaycastHit hitInfo;

		Vector3 direction = slenderManObj.transform.position - this.transform.position;

		// The angle is measured to either side, so the view cone is 120 degrees wide in total.
		// inFOV is set whether or not the ray then reaches the pursuer.
		if(Vector3.Angle(direction, transform.forward) < FOV_RANAGE)
		{
			inFOV = true;
			// Cast from 1.75 units up and one unit ahead, toward the pursuer's pivot, up to 125
			// units. Only a first hit tagged SlenderMan counts, so cover blocks the drain.
			if(Physics.Raycast(transform.position + Vector3.up*1.75f + transform.forward, direction, out hitInfo, 125.0f))
			{
				if(hitInfo.collider.gameObject.tag.Equals("SlenderMan"))
				{
					float dis = Vector3.Distance(hitInfo.collider.gameObject.transform.position, transform.position);
					// Drain is applied per frame, not per second. At 60 fps the 0.35 band costs 21
					// sanity a second and empties a full bar in under five seconds. The 0.2 band
					// applies from 30 to 90 units.
					if(dis <= 15.0f)
					{
						PlaySound();
						DecreaseSanitiyLevel(true);
					}
					else if(dis <= 30.0f)
					{
						DecreaseSanitiyLevel(true);
					}
					else if(dis <= 90)
						DecreaseSanitiyLevel(false);
				}
			}
		}
		else
			inFOV = false;
	}

	private void PlaySound()
	{
		// timecount is zero only before the first scare or after CountTimeWhenSoundPlayed resets
		// it, so the scare sound plays at most about once every ten seconds.
		if(!isSoundPlayed && timecount == 0)
		{
			audioSource.Play();
			ReFilledStamima();
			isSoundPlayed = true;
		}
	}

	public void ReFilledStamima(){
		// Either stamina component may be absent. Zeroing runningTime on whichever one exists
		// resets sprint use after a scare.
		if(maleStaminaSystem != null) maleStaminaSystem.runningTime = 0.0f;
		if(femaleStaminaSystem != null) femaleStaminaSystem.runningTime = 0.0f;
	}

	private void CountTimeWhenSoundPlayed(){
		if(isSoundPlayed){
			// Counts seconds of game time. The flag clears on the first frame past 10, for example
			// at 10.01, which lets PlaySound fire again.
			if(timecount > SOUND_DELAY_TIME)
			{
				timecount = 0.0f;
				isSoundPlayed = false;
			}
			else
			{
				timecount += 1.0f * Time.deltaTime;
			}
		}
	}

	private void DecreaseSanitiyLevel(bool IsVeryClose){
		if(IsVeryClose)
		{
			// The guard stops the drain only once sanity has reached zero, so the value can end
			// slightly below zero; CheckSanityLevel treats that as death.
			if(sanityLevel > 0.0f)
				sanityLevel -= 0.35f;
		}
		else if(!IsVeryClose)
		{
			if(sanityLevel > 0.0f)
				sanityLevel -= 0.2f;
		}
		NoiseAndGrainFading();
	}

	private void CheckSanityLevel(){
		if(sanityLevel <= 0.0f)
		{
			DeathSequance();
		}
	}

	IEnumerator RecoverSanityLevel(){
		yield return new WaitForSeconds(recoverTime);
		// The first pass waits one second. After any recovery the interval drops to 0.05 s for
		// good, which gives 20 sanity a second, capped at 100.
		if(!inFOV || !ChristmasSlenderMan.canbeseen)
		{
			recoverTime = 0.05f;
			if(sanityLevel < 100.0f)
				sanityLevel = Mathf.Min(sanityLevel + 1f, 100.0f);
			NoiseAndGrainFading();
		}

		// Restarting by name loops this coroutine for the life of the component.
		StopCoroutine("RecoverSanityLevel");
		StartCoroutine("RecoverSanityLevel");
		
	}

	private void DeathSequance(){
		// Setting isDead first stops Update's detection and checks, so death is requested only
		// once from here.
		isDead = true;
		lose.SanityLossDeathSequance();
	}

	private void NoiseAndGrainFading(){
		// Maps sanity 100..0 to grain strength 0..2: sanity 75 gives 0.5, and sanity 0 gives 2.
		noiseAndGrain.intensityMultiplier = 2.0f - ((sanityLevel / 100.0f) * 2.0f);
	}

	private void OnGUI(){
		// isWarn limits the noise overlay to 0.15 s; after that, nowShow alone blocks new
		// warnings.
		if(isWarn && nowShow)
			GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height), Resources.Load("noise_000000") as Texture2D);
	}

	private void ShowStaticHUD(){
		// nowShow stays true for 0.15 s plus 15 s, so repeated calls in that window do nothing.
		if(!nowShow)
		{
			isWarn = true;
			nowShow = true;
			PlayWaringSound();
			StartCoroutine("ClearWarning");
		}

	}

	private void PlayWaringSound(){
		audioSourceWarning.Play();
	}

	IEnumerator ClearWarning(){
		yield return new WaitForSeconds(0.15f);
		isWarn = false;
		StopCoroutine("ClearWarning");
		StartCoroutine("WaitFor15Sec");
	}

	IEnumerator WaitFor15Sec(){
		yield return new WaitForSeconds(15.0f);
		nowShow = false;
		StopCoroutine("WaitFor15Sec");
	}


}
