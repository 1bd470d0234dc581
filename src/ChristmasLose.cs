/*
 * Runs the loss sequence on the player object. Either entry point, DeathSequance or
 * SanityLossDeathSequance, fires once. It mutes the music and ambience, disables the movement,
 * camera and jump-scare components, and starts a chain of coroutines. One second later the screen
 * fades to black, and a second after that it fades back while the player is laid down facing the
 * pursuer. A 2.5-second flicker follows, and two seconds later the score and a Y/N prompt appear.
 * Update and OnGUI share the fade state, alpha and fadeDir.
 */
using UnityEngine;
using System.Collections;

public class ChristmasLose : MonoBehaviour {

	/// <summary>
	/// Alpha change per second for each call; Update and OnGUI both apply it.
	/// </summary>
	public float fadeSpeed = 2f;
	
	/// <summary>
	/// A lower GUI.depth draws in front, so the fade covers GUI drawn at higher depth.
	/// </summary>
	private int drawDepth = -1000; 
	private float alpha =  1.0f;  
	private float fadeDir = -1; 
	private bool isFading;
	private GUISkin customSkin;
	private ChristmasPageCollecting pageCollection;
	private string pagesCol;
	private bool isDeathSeqStarted;
	private AudioSource deathSound;
	private GameObject slenderMan;
	/// <summary>
	/// FlickOut waits shown seconds before hiding the overlay, and FlickeIn waits unshown seconds
	/// before showing it. So the overlay is visible for 0.03 s and hidden for 0.05 s in each 0.08 s
	/// cycle.
	/// </summary>
	private float shown = 0.03f;
	private float unshown = 0.05f;
	private bool isScreenBlack;
	private bool isLookAt;
	private CharacterController characterController;
	private AudioSource audioSounceSanity;
	private AudioSource ambientSound;
	private bool isFlickerShown;
	
	
	void Start () {
		isDeathSeqStarted = false;
		customSkin = Resources.Load("CustomSkin") as GUISkin;
		slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		pageCollection = gameObject.transform.FindChild("FPSCamera").GetComponent<ChristmasPageCollecting>();
		deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
		characterController = gameObject.GetComponent<CharacterController>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();

	}

	void Update () {
		// The pursuer can appear after Start, so the tag lookup repeats until it succeeds.
		if(slenderMan == null)
		{
			slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		}
		LookAtSlenderMan();
		// Unclamped here. alpha is clamped only inside OnGUI's fade branches, so it can drift far
		// below zero before a fade; the first clamp resets it to 0.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		// Key choices are read only once BackScreen has raised the score prompt.
		if(isFading)
		{
			if(Input.GetKeyUp(KeyCode.N))
			{
				Screen.lockCursor = false;
				Application.LoadLevel(0);
			}
			
			if(Input.GetKeyUp(KeyCode.Y))
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}

	private void OnGUI() {
		GUI.skin = customSkin;
		// Toggled by FlickeIn and FlickOut, and left on for good by StopFlicker.
		if(isFlickerShown)
			GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height), Resources.Load("fade") as Texture2D);
		if(isScreenBlack)
		{
			// OnGUI can run several times a frame, and each call advances alpha again, so fades
			// run faster than fadeSpeed alone would give.
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			GUI.depth = drawDepth;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height), Resources.Load("fade") as Texture2D);
		}
		if(isFading)
		{
			GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height), Resources.Load("fade") as Texture2D);
			alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01(alpha);
			GUI.depth = drawDepth;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);

			// pagesCol is the count captured in PlayerLose, not a live value.
			GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 75, 500, 150), "You Collected " + pagesCol + "/" + ChristmasPageCollecting.PAGE_TO_WIN + " Presents");
			GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 50, 500, 150), "Continue? (Y/N)");
		}
	}

	IEnumerator BackScreen(){
		yield return new WaitForSeconds(2.0f);
		// Two seconds after PlayerLose, switches to the fade-in that carries the score and the Y/N
		// prompt.
		fadeDir = 1.0f;  
		isFading = true;
		StopCoroutine("BackScreen");
	}

	public void PlayerLose()
	{
		pagesCol = pageCollection.pages.ToString();
		StartCoroutine("BackScreen");
	}

	public void DeathSequance(){
		// Both entry points share this flag, so the first call wins. Later calls, such as the
		// pursuer's kill check that repeats every frame, return here.
		if(isDeathSeqStarted)
			return;
		isDeathSeqStarted = true;
		StopAllSound();

		// Shifts the player 5 units along world z before the screen goes black.
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5.0f);
		PlayDeathSound();
		// Only the first turning step happens here. Update keeps calling LookAtSlenderMan until
		// LayDownPlayer sets isLookAt.
		LookAtSlenderMan();
		StartCoroutine("SwtichScreenBlack");
		gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
		// Disabling the jump-scare component stops its sanity checks from requesting death again.
		gameObject.transform.FindChild("FPSCamera").GetComponent<ChristmasJumpScare>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}

	private void PlayDeathSound(){
		deathSound.Play();
	}

	private void LookAtSlenderMan(){
		if(isDeathSeqStarted && !isLookAt)
		{
			if(slenderMan != null)
			{
				// Pitch and roll are zeroed so only the body's yaw turns toward the pursuer. A
				// slerp factor of deltaTime covers a small fraction of the remaining angle each
				// frame.
				Vector3 rot = Quaternion.LookRotation(slenderMan.transform.position - gameObject.transform.FindChild("FPSCamera").transform.position).eulerAngles;
				rot.x = 0;
				rot.z = 0;
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot), 1.0f * Time.deltaTime);
			}
		}
	}

	private void LayDownPlayer(){
		isLookAt = true;
		// Uses a shorter controller, a one-unit shift back along z, and a camera aimed five units
		// above the player's height at the pursuer's x and z.
		characterController.height = 2.5f;
		transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z - 1.0f);
		gameObject.transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x,transform.position.y + 5.0f,slenderMan.transform.position.z), Vector3.up);
	}

	public void SanityLossDeathSequance(){
		if(isDeathSeqStarted)
			return;
		isDeathSeqStarted = true;
		StopAllSound();
		PlayDeathSound();
		LookAtSlenderMan();
		StartCoroutine("SanityLossSwtichScreenBlack");
		gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<ChristmasJumpScare>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}

	IEnumerator SanityLossSwtichScreenBlack(){
		yield return new WaitForSeconds(1.0f);
		fadeDir = 1.0f;
		isScreenBlack = true;
		// While the screen is black, places the pursuer 4 units back on both x and z from the
		// player, keeping its own height.
		slenderMan.transform.position = new Vector3(transform.position.x - 4.0f, slenderMan.transform.position.y, transform.position.z - 4.0f);
		StopCoroutine("SanityLossSwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}

	IEnumerator SwtichScreenBlack(){
		yield return new WaitForSeconds(1.0f);
		fadeDir = 1.0f;
		isScreenBlack = true;
		StopCoroutine("SwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}

	IEnumerator SwtichScreenToNormal(){
		// Fades back in from black, lays the player down, and starts the flicker loop alongside
		// the 2.5-second StopFlicker timer.
		yield return new WaitForSeconds(1.0f);
		fadeDir = -1.0f;
		isScreenBlack = true;
		LayDownPlayer();
		StopCoroutine("SwtichScreenToNormal");
		StartCoroutine("FlickOut");
		StartCoroutine("StopFlicker");
	}

	IEnumerator FlickeIn(){
		yield return new WaitForSeconds(unshown);
		isFlickerShown = true;
		StopCoroutine("FlickeIn");
		StartCoroutine("FlickOut");
	}

	IEnumerator FlickOut(){
		yield return new WaitForSeconds(shown);
		isFlickerShown = false;
		StopCoroutine("FlickOut");
		StartCoroutine("FlickeIn");
	}

	IEnumerator StopFlicker(){
		yield return new WaitForSeconds(2.5f);
		StopCoroutine("FlickOut");
		StopCoroutine("FlickeIn");
		// Leaves the fade overlay drawn permanently once the flicker ends.
		isFlickerShown = true;
		PlayerLose();
	}

	private void StopAllSound(){
		// StopMusic zeroes the collecting component's volume, while the sanity and ambient sources
		// are muted instead.
		pageCollection.StopMusic();
		audioSounceSanity.mute = true;
		ambientSound.mute = true;
	}
}
