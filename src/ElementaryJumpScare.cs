/*
 * Runs on the player's camera and turns sightings of the Elementary stalker into sanity loss. Each
 * frame, DetectEnimey tests a view cone and a ray and drains sanity by range; within 15 units it
 * also plays a scare sound and refills stamina, at most once per ten-second cooldown. A coroutine
 * that restarts itself regains sanity unless the stalker is both in the cone and reported visible
 * by ElementarySlenderMan.canbeseen. Sanity sets the sanity sound's volume and the noise
 * intensity, and at zero it hands off to ElementaryLose. When the stalker sees the player from
 * outside the cone within 20 units, a short static flash and a warning sound play, then lock out
 * for 15 seconds.
 */
using UnityEngine;
using System.Collections;

public class ElementaryJumpScare : MonoBehaviour {

	private const float SOUND_DELAY_TIME = 10;
	private const float DISTANCE_FROM_ENIMEY = 3f;
	private const float FOV_RANAGE = 60f;
	
	private AudioSource audioSource;
	private bool isSoundPlayed;
	private float timecount;
	
	private MaleStaminaSystem maleStaminaSystem;
	
	private FemaleStaminaSystem femaleStaminaSystem;
	
	private AudioSource audioSounceSanity;
	
	public bool inFOV;
	/////// sanity
	
	private float sanityLevel = 100f;
	private float recoverTime = 1f;
	
	private ElementaryLose lose;
	
	private bool isDead;
	
	private NoiseAndGrain noiseAndGrain;
	
	private AudioSource audioSourceWarning;
	private GameObject slenderManObj;
	private ElementarySlenderMan slenderman;
	
	private bool isWarn;
	private bool nowShow;
	
	// Use this for initialization
	void Start () 
	{
		maleStaminaSystem = gameObject.transform.parent.GetComponent<MaleStaminaSystem>();
		femaleStaminaSystem = gameObject.transform.parent.GetComponent<FemaleStaminaSystem>();
		
		audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		
		noiseAndGrain = gameObject.GetComponent<NoiseAndGrain>();
		
		lose = gameObject.transform.parent.GetComponent<ElementaryLose>();
		
		audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();
		
		inFOV = false;
		
		StartCoroutine("RecoverSanityLevel");
		
		isDead =false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Volume rises as sanity falls: 100 gives 0 and 40 gives 0.6. This runs before the death
		// check, so it keeps tracking after death.
		audioSounceSanity.volume = 1f - sanityLevel/100;
		if(isDead)
		{
			return;
		}
		
		CountTimeWhenSoundPlayed();
		DetectEnimey();
		CheckSanityLevel();
		
		if(slenderManObj != null)
		{
			float dis = Vector3.Distance(slenderManObj.transform.position, transform.position);
			
			if(!inFOV && ElementarySlenderMan.canbeseen&& dis<20)
			{
				ShowStaticHUD();
			}
		}
	}
	
	
	void DetectEnimey()
	{
		if(slenderManObj == null)
		{
			slenderManObj = GameObject.FindGameObjectWithTag("SlenderMan");
			if(slenderManObj==null)
			{
				return;
			}
			slenderman = slenderManObj.GetComponent<ElementarySlenderMan>();
			
		}
		RaycastHit hit;
		
		
		Vector3 direction = slenderManObj.transform.position - transform.position;
		// The angle is a half-angle, so the cone spans 120 degrees. inFOV is set from the angle
		// alone, even when walls block the view.
		if(Vector3.Angle(direction, transform.forward) < FOV_RANAGE)
		{
			inFOV = true;
			
			// Starts 1.75 above and one unit ahead of the camera and reaches 125 units. Beyond 90
			// units no branch below matches, so sanity is left untouched.
			if(Physics.Raycast(transform.position + Vector3.up*1.75f +transform.forward, direction ,out hit, 125))
			{
				
				if(hit.collider.gameObject.tag.Equals("SlenderMan"))
				{
				
					float dis = Vector3.Distance(hit.collider.gameObject.transform.position, transform.position);
					
					if(dis<=15f)
					{
						PlaySound();
						DecreaseSanitiyLevel(true);
					}
					else if(dis<=30f)
					{
						DecreaseSanitiyLevel(true);
					}
					else if(dis<=90f)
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
		// timecount is 0 only before the first play and after the cooldown resets it, which limits
		// the scare to once per cooldown.
		if(!isSoundPlayed && timecount == 0)
		{
			audioSource.Play();
			ReFilledStamima();
			isSoundPlayed = true;
		}
	}
	
	public void ReFilledStamima()
	{
			// Resets whichever stamina component the player carries.
			if(maleStaminaSystem != null) maleStaminaSystem.runningTime =0;
			if(femaleStaminaSystem != null) femaleStaminaSystem.runningTime =0;
	}
	
	void CountTimeWhenSoundPlayed()
	{
		if(isSoundPlayed)
		{
			// After a play, counts seconds and re-arms once the count passes 10.
			if(timecount > SOUND_DELAY_TIME)
			{
				timecount = 0;
				isSoundPlayed = false;
			}
			else
			{
			timecount += 1*Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// The amounts are per frame, so the rate follows frame rate: at 60 frames a second the close
	/// case drains 21 a second and empties full sanity in under 5 seconds. The &gt;0 check lets
	/// sanity end slightly below 0, which CheckSanityLevel treats as death.
	/// </summary>
	void DecreaseSanitiyLevel(bool IsVeryClose)
	{
		if(IsVeryClose)
		{
		if(sanityLevel >0)
		{
			sanityLevel-=0.35f;
			
		}
		}
		else
		{
			if(sanityLevel >0)
			{
				sanityLevel-=0.2f;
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
		// The first pass waits 1 second. Once recovery has run, each later pass waits 0.05
		// seconds, adding about 20 sanity a second up to the cap of 100.
		yield return new WaitForSeconds(recoverTime);
		
		if(!inFOV || !ElementarySlenderMan.canbeseen)
		{
			recoverTime = 0.05f;
			if(sanityLevel <100)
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
		// Maps sanity onto 0 to 2: 100 gives 0, 50 gives 1 and 0 gives 2.
		noiseAndGrain.intensityMultiplier = 2 - sanityLevel/100*2;
	}
	
	void OnGUI()
	{
		if(isWarn && nowShow)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("noise_000000")as Texture2D);
		}
	}
	
	void ShowStaticHUD()
	{
		// nowShow stays true through the 0.15-second flash and the 15-second wait that follows, so
		// repeated calls in that span do nothing.
		if(!nowShow)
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
		yield return new WaitForSeconds(15f);
		nowShow = false;
		StopCoroutine("WaitFor15Sec");
	}
}
