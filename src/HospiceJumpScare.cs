/*
 * Sits on the player's camera and watches the SlenderMan-tagged object. While that object is
 * within 60 degrees of view, it sets inFOV, and with a clear raycast it drains sanity faster the
 * nearer the object is, playing a scare sound within 15 units. A coroutine restores sanity unless
 * the enemy is both in view and flagged visible. Sanity drives the sanity sound volume and the
 * noise intensity, and at zero it calls HospiceLose. A static flash with a warning sound marks a
 * near, visible but off-screen enemy, at most once per cooldown.
 */
using UnityEngine;
using System.Collections;

public class HospiceJumpScare : MonoBehaviour {

	private const float SOUND_DELAY_TIME = 10;

	private const float DISTANCE_FROM_ENIMEY = 3;

	private const float FOV_RANAGE = 60;

	private float sanityLevel = 100;

	private float recoverTime = 1;

	private AudioSource audioSource;

	private bool isSoundPlayed;

	private float timecount;

	private MaleStaminaSystem maleStaminaSystem;

	private FemaleStaminaSystem femaleStaminaSystem;

	private AudioSource audioSounceSanity;

	/// <summary>
	/// Set from the angle alone, before the raycast, so a wall between them does not clear it.
	/// </summary>
	public bool inFOV;

	private HospiceLose lose;

	private bool isDead;

	private NoiseAndGrain noiseAndGrain;

	private AudioSource audioSourceWarning;

	private GameObject slenderManObj;

	private HospiceSlenderMan slenderman;

	private bool isWarn;

	private bool nowShow;
	// Use this for initialization
	void Start () {
		maleStaminaSystem = gameObject.transform.parent.GetComponent<MaleStaminaSystem>();
		femaleStaminaSystem = gameObject.transform.parent.GetComponent<FemaleStaminaSystem>();
		audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		noiseAndGrain = gameObject.GetComponent<NoiseAndGrain>();
		lose = gameObject.transform.parent.GetComponent<HospiceLose>();
		audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();
		inFOV = false;
		StartCoroutine("RecoverSanityLevel");
		isDead = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Set before the isDead check, so it keeps tracking sanity after death: sanity 100 gives
		// volume 0, and sanity 0 gives 1.
		audioSounceSanity.volume = 1 - sanityLevel / 100;
		if(isDead)
		{
			return;
		}
		CountTimeWhenSoundPlayed();
		DetectEnimey();
		CheckSanityLevel();
		if (slenderManObj != null)
		{
			float distance = Vector3.Distance(slenderManObj.transform.position, transform.position);
			
			if(!inFOV && HospiceSlenderMan.canbeseen && distance < 20)
				
			{
				
				ShowStaticHUD();
				
			}
		}
	}

	void DetectEnimey()
	{
		if(slenderManObj == null)
		{
			// Retried each frame until the enemy exists, since the spawner creates it later.
			slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
			if(slenderManObj == null)
			{
				return;
			}
			slenderman = slenderManObj.GetComponent<HospiceSlenderMan>();
		}

			Vector3 direction = slenderManObj.transform.position - transform.position;
			
			RaycastHit rayHit;
			
			// Vector3.Angle gives the unsigned angle, so 60 means a 120-degree cone.
			if(Vector3.Angle(direction, transform.forward) < FOV_RANAGE)
			{
				inFOV = true;
				if(Physics.Raycast(transform.position + Vector3.up * 1.75f + (transform.forward), direction, out rayHit, 125))
				{
					if(rayHit.collider.gameObject.tag.Equals("SlenderMan"))
					{
						float distance = Vector3.Distance(rayHit.collider.gameObject.transform.position, transform.position);
						// Drain is per frame, so it scales with frame rate: at 60 fps, 0.35 per
						// frame is 21 sanity per second. Beyond 90 units nothing drains.
						if(distance <= 15)
						{
							PlaySound();
							DecreaseSanitiyLevel(true);
						}
						else if(distance <= 30)
						{
							DecreaseSanitiyLevel(true);
						}
						else if(distance <= 90)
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
		// Cooldown: after playing, CountTimeWhenSoundPlayed counts past 10 seconds and then clears
		// both gates.
		if(!isSoundPlayed && timecount == 0)
		{
			audioSource.Play();
			ReFilledStamima();
			isSoundPlayed = true;
		}
	}

	public void ReFilledStamima()
	{
		// Refills whichever stamina component the parent carries.
		if(maleStaminaSystem != null) maleStaminaSystem.runningTime = 0;
		if(femaleStaminaSystem != null) femaleStaminaSystem.runningTime = 0;
	}

	void CountTimeWhenSoundPlayed()
	{
		if(isSoundPlayed)
		{
			if(timecount > SOUND_DELAY_TIME)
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
		if(IsVeryClose)
		{
			// The check comes before the subtraction, so sanity can dip below zero, for example
			// 0.1 becomes -0.25, and CheckSanityLevel's <= 0 catches that.
			if(sanityLevel > 0)
			{
				sanityLevel -= 0.35f;
			}	
		}
		else
		{
			if(sanityLevel > 0)
			{
				sanityLevel -= 0.2f;
			}	
		}
		NoiseAndGrainFading();
	}

	void CheckSanityLevel()
	{
		if(sanityLevel <= 0)
		{
			DeathSequance();
		}
	}

	IEnumerator RecoverSanityLevel()
	{
		yield return new WaitForSeconds(recoverTime);
		// Recovers unless both conditions hold. The first wait is 1 second, then 0.05, which gives
		// 20 points per second.
		if(!inFOV || !HospiceSlenderMan.canbeseen)
		{
			recoverTime = 0.05f;
			if(sanityLevel < 100)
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
		// Intensity is 0 at full sanity, 1 at 50 and 2 at zero.
		noiseAndGrain.intensityMultiplier = 2 - sanityLevel / 100 * 2;
	}
	
	void OnGUI()
	{
		if (isWarn  && nowShow) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("noise_000000") as Texture2D);
		}
	}
	
	void ShowStaticHUD()
	{
		// nowShow gates re-entry: isWarn draws the flash for 0.15 seconds, then nowShow stays set
		// for 15 more seconds.
		if (nowShow)
			return;
		
		isWarn = true;
		nowShow = true;
		PlayWaringSound();
		StartCoroutine("ClearWarning");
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
		yield return new WaitForSeconds(15);
		nowShow = false;
		StopCoroutine("WaitFor15Sec");
	}
}
