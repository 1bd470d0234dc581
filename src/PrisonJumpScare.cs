using UnityEngine;
using System.Collections;

//The Player Senses to determine whether the Enemy is near, and add a stamina to player to boost the Running stat.

public class PrisonJumpScare : MonoBehaviour 
{	
	
	const float SOUND_DELAY_TIME = 10f;					//Sound Delay Time
	const float DISTANCE_FROM_ENIMEY = 3;			// Distance from enimey
	const float FOV_RANAGE = 60;                      // FOV of Player POV
	
	AudioSource audioSource;				//Initial Sound
	bool isSoundPlayed = false;				//Bolean to determine if soudn a played
	float timecount = 0;					//count time for sound
	float sanityLevel = 100;				//sanity level
	float recoverTime = 1;					//The time the player made to recover the sanity

	MaleStaminaSystem maleStaminaSystem;		//Status for male
	FemaleStaminaSystem femaleStaminaSystem;		//Status for Female
	AudioSource audioSounceSanity;			
	public bool inFOV;				

	PrisonLose lose;				//Lose script
	bool isDead;					//Boolean to determin if the player is dead
	
	NoiseAndGrain noiseAndGrain;	//The noise and grain script that was attached in the main camera
	AudioSource audioSourceWarning;
	GameObject slenderManObj;
	PrisonSlenderMan slenderman;
	bool isWarn;
	bool nowShow;
	void Start () 
	{
		maleStaminaSystem = transform.parent.GetComponent<MaleStaminaSystem>();
		femaleStaminaSystem = transform.parent.GetComponent<FemaleStaminaSystem>();			
		audioSource = GameObject.Find("ScareSound").GetComponent<AudioSource>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		noiseAndGrain = gameObject.GetComponent<NoiseAndGrain>();		//Get the nosie and grain script in mainCamera
		lose = transform.parent.GetComponent<PrisonLose>();				//Get the lose script
		audioSourceWarning = GameObject.Find("WarningSound").GetComponent<AudioSource>();
		inFOV = false;
		StartCoroutine("RecoverSanityLevel");
		isDead = false;	
	}
	
	void Update () 
	{
		// Sanity sound grows as sanity drops: 100 gives volume 0, 40 gives 0.6.
		audioSounceSanity.volume = 1- (sanityLevel/100);
		if(isDead)
		{
			return;
		}
		
		CountTimeWhenSoundPlayed();
		DetectEnimey();
		CheckSanityLevel();
		
		if(slenderManObj != null)
		{
			float distance = Vector3.Distance(slenderManObj.transform.position, transform.position);
			//begin flash static and sound
			if(!inFOV && PrisonSlenderMan.canbeseen && distance < 20)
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
			if(slenderManObj == null)
			{
				return;
			}
			
			slenderman = slenderManObj.GetComponent<PrisonSlenderMan>();
		}
		
		//If the FOV is in the Radius
		Vector3 vectorToEnemy = slenderManObj.transform.position - transform.position;
		// Vector3.Angle is measured from the view direction, so 60 degrees either side is treated
		// as in view.
		if(Vector3.Angle(vectorToEnemy, transform.forward) < FOV_RANAGE)
		{
			//Is in the FOV begin to Calculate the Distance
			inFOV = true;
			 
			RaycastHit hitInfo;
			//If it makes visual contact with the enemy and the enimey is in the FOV 
			//Make Sound
			//Player Stamina be refilled
			//Loss of Sanity
			Physics.Raycast(transform.position + (Vector3.up * 1.75f) + transform.forward, vectorToEnemy, out hitInfo, 125);
			// Sanity only drops when the ray actually hits the enemy, so walls block the effect
			// even when inside the view cone.
			if(hitInfo.collider && hitInfo.collider.gameObject.tag.Equals("SlenderMan"))
			{
				float distance = Vector3.Distance(hitInfo.collider.gameObject.transform.position, transform.position);
		
				// Within 15 units also plays the scare sound; up to 30 drains 0.35 per frame, up
				// to 90 drains 0.2, beyond 90 nothing.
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
		else
		{
			inFOV = false;
		}
	}
	
	void PlaySound()
	{
		// The scare sound and stamina refill fire once, then wait SOUND_DELAY_TIME seconds before
		// they can repeat.
		if(!isSoundPlayed && timecount == 0)
		{
			audioSource.Play();
			ReFilledStamima();
			isSoundPlayed = true;
		}
	}

	public void ReFilledStamima()
	{
		// Refills whichever stamina system the player carries.
		if(maleStaminaSystem != null) maleStaminaSystem.runningTime = 0f;
		if(femaleStaminaSystem != null) femaleStaminaSystem.runningTime = 0f;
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
			if(sanityLevel>0)
			{
				// Drain is per frame, so faster frame rates drain sanity faster; it can dip
				// slightly below 0.
				sanityLevel-=0.35f;
			}
		}
		else
		{
			if(sanityLevel>0)
			{
				sanityLevel-=0.2f;
			}
		}
		NoiseAndGrainFading();
	}
	//Level of the Sanity of the player, if the player sanity has reach 0
	//player is dead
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
		
		// After the first one-second wait, recovery ticks every 0.05 s, giving about 20 sanity per
		// second while not looked at.
		if(!inFOV || !PrisonSlenderMan.canbeseen)
		{
		recoverTime = 0.05f;
		if(sanityLevel<100)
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
		// Grain scales from 0 at full sanity to 2 at zero sanity; 50 sanity gives 1.
		noiseAndGrain.intensityMultiplier = 2f - ((sanityLevel / 100f)*2f);
	}
	
	void OnGUI()
	{
		if(isWarn && nowShow)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Resources.Load("noise_000000") as Texture2D);
		}
	}
	
	void ShowStaticHUD()
	{
		// nowShow stays true for 15 s after the 0.15 s flash, limiting the static flash and
		// warning to one per 15 s.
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
		yield return new WaitForSeconds(15);
		nowShow = false;
		StopCoroutine("WaitFor15Sec");
	}
}
