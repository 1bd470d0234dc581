/*
 * Handles the player's loss. Either entry point, DeathSequance or SanityLossDeathSequance, runs
 * once: it silences music and ambience, plays the death sound, disables control components and
 * starts a coroutine chain. That chain fades to black after 1 second, fades back with the player
 * laid down facing the enemy, flickers a full-screen texture for 2.5 seconds, then 2 seconds later
 * shows the pages collected and a Y/N prompt. Update and OnGUI both move the shared alpha using
 * fadeDir.
 */
using UnityEngine;
using System.Collections;

public class HospiceLose : MonoBehaviour {

	public float fadeSpeed = 2.0f;

	/// <summary>
	/// A very low GUI.depth draws these overlays on top of other OnGUI output.
	/// </summary>
	private int drawDepth = -1000;

	private float alpha = 1.0f;

	private float fadeDir = -1;

	private bool isFading;

	private GUISkin customSkin;

	private PageCollecting pageCollection;

	private string pagesCol;

	private float shown = 0.03f;

	/// <summary>
	/// FlickOut hides the overlay after shown (0.03 s), and FlickeIn shows it again after unshown
	/// (0.05 s), giving a 0.08-second cycle.
	/// </summary>
	private float unshown = 0.05f;

	private bool isDeathSeqStarted;

	private AudioSource deathSound;

	private GameObject slenderMan;

	private bool isScreenBlack;

	private bool isLookAt;

	private CharacterController characterController;

	private AudioSource audioSounceSanity;

	private AudioSource ambientSound;

	private bool isFlickerShown;

	void Start () {
		isDeathSeqStarted = false;
		customSkin = Resources.Load("CustomSkin") as GUISkin;
		// May still be null here, since the enemy is spawned later; Update keeps looking.
		slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		pageCollection = gameObject.transform.FindChild("FPSCamera").GetComponent<PageCollecting>();
		deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
		characterController = gameObject.GetComponent<CharacterController>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
	}

	void Update () 
	{
		if(slenderMan == null)
		{
			slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		}
		LookAtSlenderMan();
		// Runs every frame whatever the state, and alpha is clamped only in OnGUI. OnGUI runs per
		// GUI event, so alpha moves several steps per frame during the black phases.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		if(isFading)
		{
			// The Y/N keys work only after BackScreen sets isFading.
			if(Input.GetKeyUp(KeyCode.N))
			{
				Screen.lockCursor = false;
				// N unlocks the cursor and loads scene 0, while Y reloads the current scene.
				Application.LoadLevel(0);
			}
			if(Input.GetKeyUp(KeyCode.Y))
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}

	void OnGUI()
	{
		GUI.skin = customSkin;
		if(isFlickerShown)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
		}
		if(isScreenBlack)
		{
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			GUI.depth = drawDepth;
			// Only alpha changes.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
		}
		if(isFading)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			GUI.depth = drawDepth;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			// pagesCol is captured once, in PlayerLose.
			GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 75, 500, 150), "You Collected " + pagesCol + "/" + PageCollecting.PAGE_TO_WIN + " Pages");
			GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 50, 500, 150), "Continue? (Y/N)");
		}
	}
	
	IEnumerator BackScreen()
	{
		yield return new WaitForSeconds(2);
		// Counted from death: 1 second to black, 1 second back, 2.5 seconds of flicker, then this
		// 2-second wait, so the prompt appears about 6.5 seconds in.
		fadeDir = 1;
		isFading = true;
		StopCoroutine("BackScreen");
	}
	
	public void PlayerLose()
	{
		pagesCol = pageCollection.pages.ToString();
		StartCoroutine("BackScreen");
	}

	public void DeathSequance()
	{
		// The guard flag is shared with SanityLossDeathSequance, so whichever entry point runs
		// first wins and later calls return.
		if(isDeathSeqStarted)
		{
			return;
		}
		isDeathSeqStarted = true;
		StopAllSound();
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5);
		PlayDeathSound();
		LookAtSlenderMan();
		StartCoroutine("SwtichScreenBlack");
		// This path disables JumpScare, while the sanity path disables HospiceJumpScare.
		gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<JumpScare>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}

	void PlayDeathSound()
	{
		deathSound.Play();
	}

	void LookAtSlenderMan()
	{
		if(isDeathSeqStarted && !isLookAt)
		{
			if (slenderMan != null)
			{
				// Keeps only the yaw. A Slerp factor of deltaTime turns the player a small
				// fraction each frame, and Update repeats it until LayDownPlayer sets isLookAt.
				Vector3 playerRotation = Quaternion.LookRotation(slenderMan.transform.position - gameObject.transform.FindChild("FPSCamera").transform.position).eulerAngles;
				playerRotation.x = 0;
				playerRotation.z = 0;
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(playerRotation), 1 * Time.deltaTime);
			}
		}
	}

	void LayDownPlayer()
	{
		isLookAt = true;
		// A shorter controller plus a camera aimed 5 units above player height at the enemy's x
		// and z gives the lying-down view.
		characterController.height = 2.5f;
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
		gameObject.transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x, transform.position.y + 5, slenderMan.transform.position.z), Vector3.up);
	}

	public void SanityLossDeathSequance()
	{
		if(isDeathSeqStarted)
		{
			return;
		}
		isDeathSeqStarted = true;
		StopAllSound();
		PlayDeathSound();
		LookAtSlenderMan();
		StartCoroutine("SanityLossSwtichScreenBlack");
		gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<HospiceJumpScare>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}

	IEnumerator SanityLossSwtichScreenBlack()
	{
		yield return new WaitForSeconds(1);
		fadeDir = 1;
		isScreenBlack = true;
		// Places the enemy 5 units along -x from the player at its own height while the screen is
		// black, so it is in view when the fade lifts.
		slenderMan.transform.position = new Vector3(transform.position.x - 5, slenderMan.transform.position.y, transform.position.z);
		StopCoroutine("SanityLossSwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}

	IEnumerator SwtichScreenBlack()
	{
		yield return new WaitForSeconds(1);
		fadeDir = 1;
		isScreenBlack = true;
		StopCoroutine("SwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}
	
	IEnumerator SwtichScreenToNormal()
	{
		yield return new WaitForSeconds(1);
		fadeDir = -1;
		// fadeDir turns negative but isScreenBlack stays true, so the overlay keeps drawing while
		// it fades out.
		isScreenBlack = true;
		LayDownPlayer();
		StopCoroutine("SwtichScreenToNormal");
		// The flicker loop and its stopper start together. StopFlicker ends the loop 2.5 seconds
		// later, leaves the overlay shown and calls PlayerLose.
		StartCoroutine("FlickOut");
		StartCoroutine("StopFlicker");
	}

	IEnumerator FlickeIn()
	{
		yield return new WaitForSeconds(unshown);
		isFlickerShown = true;
		StopCoroutine("FlickeIn");
		StartCoroutine("FlickOut");
	}
	
	IEnumerator FlickOut()
	{
		yield return new WaitForSeconds(shown);
		isFlickerShown = false;
		StopCoroutine("FlickOut");
		StartCoroutine("FlickeIn");
	}

	IEnumerator StopFlicker()
	{
		yield return new WaitForSeconds(2.5f);
		StopCoroutine("FlickOut");
		StopCoroutine("FlickeIn");
		isFlickerShown = true;
		PlayerLose();
	}

	void StopAllSound()
	{
		// Uses the references found in Start, so the PageCollecting component and the SanitySound
		// and ambientSound objects must exist.
		pageCollection.StopMusic();
		audioSounceSanity.mute = true;
		ambientSound.mute = true;
	}
}
