/*
 * Drains and restores a 0–100 sanity value depending on whether the object tagged SlenderMan is
 * inside the camera's view cone and unblocked, and hands control to CarnivalLose when sanity
 * reaches zero. Update first sets the sanity audio volume. While the player is alive it then
 * advances the scare-sound cooldown, runs the sight test and checks for death. A self-restarting
 * coroutine refills sanity while the enemy is out of view or cannot see the player, and both drain
 * and refill rescale the NoiseAndGrain intensity. A separate static flash with a warning sound
 * fires when the enemy sees the player from under 20 units while outside the cone, then stays
 * locked for about 15 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Known when player is close to enimey.
/// </summary>
public class CarnivalJumpScare : MonoBehaviour
{				
	/// <summary>
	/// Seconds the scare sound stays locked after it plays; CountTimeWhenSoundPlayed releases the
	/// lock once timecount passes this value.
	/// </summary>
	private const float SOUND_DELAY_TIME = 10.0f;
	private const float DISTANCE_FROM_ENIMEY = 3.0f; // How close before player detect the enimey
	/// <summary>
	/// Half-angle in degrees, compared with Vector3.Angle (0..180), so the full view cone is 120
	/// degrees wide.
	/// </summary>
	private const float FOV_RANAGE = 60.0f;
	private AudioSource audioSource; // Sound play when enimey jump out
	private bool isSoundPlayed;
	private float timecount;

	private MaleStaminaSystem maleStaminaSystem;
	private FemaleStaminaSystem femaleStaminaSystem;

	private float sanityLevel = 100;
	/// <summary>
	/// Delay before the first recovery tick; after any tick taken with the enemy out of view it
	/// becomes 0.05 s, up to 20 points per second.
	/// </summary>
	private float recoverTime = 1;
	/// <summary>
	/// CarnivalSlenderMan reads this to decide whether it may walk or teleport.
	/// </summary>
	public bool inFOV = false;
				
	private AudioSource audioSounceSanity;
	private CarnivalLose lose;
	private bool isDead;
	private NoiseAndGrain noiseAndGrain;


	// New flicker effect
	private AudioSource audioSourceWarning;
	private GameObject slenderManObj;
	private CarnivalSlenderMan slenderman;
	private bool isWarn;
	/// <summary>
	/// nowShow blocks new flashes for the whole 15-second cooldown; isWarn is true only during the
	/// 0.15-second flash itself.
	/// </summary>
	private bool nowShow;

	void Start()
	{
		// Either stamina component may be missing; ReFilledStamima checks each one for null.
		maleStaminaSystem = transform.parent.GetComponent<MaleStaminaSystem>();
		femaleStaminaSystem = transform.parent.GetComponent<FemaleStaminaSystem>();

		audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource> ();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		noiseAndGrain = gameObject.GetComponent<NoiseAndGrain>();
		lose = transform.parent.GetComponent<CarnivalLose> ();
		audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();

		inFOV = false;
		// Started by name so the coroutine can stop and restart itself by the same string.
		StartCoroutine ("RecoverSanityLevel");

		isDead = false;
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () 
	{
		// Runs before the isDead check, so the volume keeps following sanity after death; for
		// example, sanity 30 gives volume 0.7.
		audioSounceSanity.volume = 1.0f - (sanityLevel / 100f);

		if (isDead)
		{
			return;
		}

		CountTimeWhenSoundPlayed ();
		DetectEnimey ();
		CheckSanityLevel ();
			
		if (slenderManObj != null)
		{
			float dis = Vector3.Distance(slenderManObj.transform.position, transform.position);

			// canbeseen is set by CarnivalSlenderMan when it has a line of sight to the player;
			// this branch covers being watched from under 20 units while not facing it.
			if (!inFOV && CarnivalSlenderMan.canbeseen && dis < 20)
			{
				ShowStaticHUD();
			}
		}
	}

	// Just make sure the enimey is in FOV, not neccessary close to it!
	private void DetectEnimey()
	{
		// Try locate enimey gameobject
		if (slenderManObj == null)
		{
			// The lookup repeats every frame until a tagged object exists.
			slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
			if (slenderManObj == null)
			{
				return;
			}

			slenderman = slenderManObj.GetComponent<CarnivalSlenderMan>();
		}

		RaycastHit hitInfo;
		Vector3 direction = slenderManObj.transform.position - transform.position;

		// 60f then show effect
		if (Vector3.Angle(direction, transform.forward) < FOV_RANAGE)
		{
			inFOV = true;
			// The ray starts 1.75 units up and one unit ahead of the camera and reaches 125 units;
			// only a first hit on a SlenderMan-tagged collider counts.
			if (Physics.Raycast(transform.position + (Vector3.up * 1.75f) + transform.forward, direction, out hitInfo, 125) )
			{
				if (hitInfo.collider.gameObject.tag.Equals("SlenderMan"))
				{
					float dis = Vector3.Distance(hitInfo.collider.gameObject.transform.position, transform.position);

						// Distance bands: up to 15 plays the scare and drains 0.35 per frame,
						// 15–30 drains 0.35, 30–90 drains 0.2, and beyond 90 nothing happens.
						if (dis <= 15)
						{
							PlaySound();
							DecreaseSanitiyLevel(true);
						}
						else if (dis <= 30)
						{
							DecreaseSanitiyLevel(true);
						}
						else if (dis <= 90)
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

	// Play sound
	private void PlaySound()
	{
		// Both conditions hold only before the first play or after the cooldown has set timecount
		// back to 0.
		if (!isSoundPlayed && timecount == 0.0f)
		{
			audioSource.Play ();
			ReFilledStamima ();
			isSoundPlayed = true;
		}
	}

	public void ReFilledStamima()
	{
		// Refills whichever stamina system the player carries.
		if (maleStaminaSystem != null) maleStaminaSystem.runningTime = 0;
		if (femaleStaminaSystem != null) femaleStaminaSystem.runningTime = 0;
	}

	// Count second after sound is ture
	private void CountTimeWhenSoundPlayed()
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
				// At 60 fps, about 600 frames pass before timecount exceeds 10 and the lock
				// clears.
				timecount += 1.0f * Time.deltaTime;
			}
		}
	}

	private void DecreaseSanitiyLevel(bool IsVeryClose)
	{
		if (IsVeryClose)
		{
			// The check comes before the subtraction, so sanity can dip below 0 (0.1 becomes
			// -0.25); CheckSanityLevel treats anything at or below 0 as death.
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

	private void CheckSanityLevel()
	{
		if (sanityLevel <= 0)
		{
			// After this call isDead makes Update return early, so the call is made once.
			DeathSequance();
		}
	}

	IEnumerator RecoverSanityLevel()
	{
	    yield return new WaitForSeconds(recoverTime);

		// Recovery happens when the player looks away or the enemy has no line of sight to the
		// player; either way the wait restarts.
		if (!inFOV || !CarnivalSlenderMan.canbeseen)
		{
			recoverTime = 0.05f;

			if (sanityLevel < 100)
			{
				// Clamped, so a tick from 99.5 ends at 100.
				sanityLevel = Mathf.Min(sanityLevel + 1, 100);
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
		// Maps sanity 100 to intensity 0 and sanity 0 to intensity 2; for example, sanity 75 gives
		// 0.5.
		noiseAndGrain.intensityMultiplier = 2.0f - (sanityLevel / 100) * 2.0f;
	}

	#region Flick
	void OnGUI()
	{
		if (isWarn)
		{
	        if( nowShow )
	        {
	            GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), Resources.Load ("noise_000000") as Texture2D);
	        }
    	}

	}
			
	void ShowStaticHUD()
	{
	    if(!nowShow)
	    {
	    	isWarn = true;
	    	nowShow = true;

	    	PlayWaringSound();

	     	// ClearWarning ends the flash after 0.15 s, then starts WaitFor15Sec, which clears
	     	// nowShow so another flash can fire.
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
	#endregion
}
