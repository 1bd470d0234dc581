/*
 * Runs the losing sequence and the retry prompt. Each death entry point sets a shared started flag
 * so that later calls return at once. It then mutes music and ambience, plays the death sound,
 * disables player and camera control, and starts a chain of coroutines. The chain fades to black
 * after one second, fades back after another, lays the player down facing the enemy and flickers a
 * fade texture for 2.5 seconds. It then calls PlayerLose, which after two more seconds shows the
 * page count and a Y/N prompt. All screen fades share alpha and fadeDir; alpha advances in Update
 * and again in OnGUI but is clamped only in OnGUI.
 */
using UnityEngine;
using System.Collections;

public class CarnivalLose : MonoBehaviour {
	private bool isFading = false;
	/// <summary>
	/// Alpha change per second for each advance; because alpha advances in Update and in every
	/// OnGUI call, the real rate is a multiple of this.
	/// </summary>
	public float fadeSpeed = 2; 
	private int drawDepth = -1000;
	private float alpha = 1.0f;
	/// <summary>
	/// -1 fades toward transparent, 1 toward opaque.
	/// </summary>
	private float fadeDir = -1;
	private GUISkin customSkin;
	private CarnivalPageCollecting pageCollection;
	private string pagesCol;
	private bool isDeathSeqStarted;
	private AudioSource deathSound;
	private GameObject slenderMan;
	private bool isScreenBlack;
	private bool isLookAt;
	private CharacterController characterController;
	private AudioSource audioSounceSanity;
	private AudioSource ambientSound;


	// Flicker effect
	private bool isFlickerShown;
	/// <summary>
	/// One flicker cycle shows the texture for 0.03 s and hides it for 0.05 s.
	/// </summary>
	private float shown = 0.03f;
	private float unshown = 0.05f;

	// Use this for initialization
	void Start () 
	{
		isDeathSeqStarted = false;
		customSkin = Resources.Load ("CustomSkin") as GUISkin;
		slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		// Needs a child named FPSCamera that carries the page counter.
		pageCollection = transform.FindChild("FPSCamera").GetComponent<CarnivalPageCollecting>();
		deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
		characterController = gameObject.GetComponent<CharacterController>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Retried every frame until an object tagged SlenderMan is found.
		if (slenderMan == null)
		{
			slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		}

		// Once the death sequence starts, this turns the body toward the enemy every frame until
		// LayDownPlayer sets isLookAt.
		LookAtSlenderMan();
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		// Only BackScreen sets isFading, so the Y and N keys work only after the retry prompt
		// appears.
		if(isFading)
		{
			if(Input.GetKeyUp(KeyCode.N))
			{
				// Running somtime without this it still goes to normal
				Screen.lockCursor = false;
				// N loads scene index 0; Y reloads the current scene.
				Application.LoadLevel(0);
			}
			if (Input.GetKeyUp(KeyCode.Y))
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
	void OnGUI()
	{
		GUI.skin = customSkin;
		if (isFlickerShown)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
		}

		if (isScreenBlack)
		{
			alpha += fadeDir * fadeSpeed * Time.deltaTime;  
			// Keeps alpha within 0..1 despite the unclamped addition in Update.
			alpha = Mathf.Clamp01(alpha);   
			GUI.depth = drawDepth;
			// The current colour is kept; only alpha changes.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
		}
		if(isFading)
		{
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
			alpha += fadeDir * fadeSpeed * Time.deltaTime;  
			alpha = Mathf.Clamp01(alpha);   
			GUI.depth = drawDepth;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);      
			// pagesCol is taken by PlayerLose before BackScreen starts.
			GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 75, 500, 150), "You Collected " + pagesCol + "/" + CarnivalPageCollecting.PAGE_TO_WIN + " Items of Evidence");
			GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 50, 500, 150), "Continue? (Y/N)");
		}
	}

	IEnumerator BackScreen()
	{
		yield return new WaitForSeconds(2);
		fadeDir = 1;
		isFading = true;
		StopCoroutine("BackScreen");
	}

	public void PlayerLose()
	{
		pagesCol = pageCollection.pages.ToString();
		StartCoroutine("BackScreen");
	}

	/// <summary>
	/// Jump scare.
	/// </summary>
	public void DeathSequance()
	{
		// The flag is shared with SanityLossDeathSequance, so only the first death call of either
		// kind runs.
		if (isDeathSeqStarted)
		{
			return;
		}
		else
		{
			isDeathSeqStarted = true;
		}

		StopAllSound();
		// Player stand up
		transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z + 5);

		PlayDeathSound();
		LookAtSlenderMan();

		StartCoroutine("SwtichScreenBlack");

		// Stop Camera Control
		GetComponent<vp_FPSPlayer>().enabled = false;
		// Disabling the sanity component stops its drain and its calls back into this class.
		transform.FindChild("FPSCamera").GetComponent<CarnivalJumpScare>().enabled = false;
		transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}

	void PlayDeathSound()
	{
		deathSound.Play();
	}

	void LookAtSlenderMan()
	{
		if (isDeathSeqStarted && !isLookAt && slenderMan != null)
		{
			// Turns on yaw only, with pitch and roll zeroed; Slerp with factor deltaTime covers
			// part of the turn each frame.
			Vector3 tempEuler = Quaternion.LookRotation(slenderMan.transform.position - transform.FindChild("FPSCamera").transform.position).eulerAngles;
			tempEuler.x = 0;
			tempEuler.z = 0;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (tempEuler), 1 * Time.deltaTime);
		}
	}

	void LayDownPlayer()
	{
		isLookAt = true;
		// Shortens the controller, steps back 1 unit along world -Z, then aims the camera at the
		// enemy's x/z at a height 5 units above the player.
		characterController.height = 2.5f; 
		transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z -  1.0f);
		transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x, transform.position.y + 5, slenderMan.transform.position.z), Vector3.up);
	}

	public void SanityLossDeathSequance()
	{
		if (isDeathSeqStarted)
		{
			return;
		}
		else
		{
			isDeathSeqStarted = true;
		}

		StopAllSound();
		PlayDeathSound();
		LookAtSlenderMan();

		StartCoroutine("SanityLossSwtichScreenBlack");

		// Stop Camera Control
		GetComponent<vp_FPSPlayer>().enabled = false;
		transform.FindChild("FPSCamera").GetComponent<CarnivalJumpScare>().enabled = false;
		transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}

	IEnumerator SanityLossSwtichScreenBlack()
	{
		yield return new WaitForSeconds(1.0f);
		fadeDir = 1;
		isScreenBlack = true;
		// While the screen is black, places the enemy 4 units behind the player on world X and Z
		// at its own height.
		slenderMan.transform.position = new Vector3(transform.position.x - 4, slenderMan.transform.position.y ,transform.position.z - 4);
		StopCoroutine("SanityLossSwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}

	IEnumerator SwtichScreenBlack()
	{
		yield return new WaitForSeconds(1.0f);
		fadeDir = 1;
		isScreenBlack = true;
		StopCoroutine("SwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}

	IEnumerator SwtichScreenToNormal()
	{
		yield return new WaitForSeconds(1.0f);
		fadeDir = -1;
		// isScreenBlack stays true so OnGUI keeps drawing the overlay, now fading out because
		// fadeDir is -1.
		isScreenBlack = true;
		LayDownPlayer();

		StopCoroutine("SwtichScreenToNormal");
		// The two flicker coroutines restart each other by name until StopFlicker stops both 2.5 s
		// later and leaves the texture shown.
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
		// Sets the music volume to zero instead of stopping playback.
		pageCollection.StopMusic();
		audioSounceSanity.mute = true;
		ambientSound.mute = true;
	}
}
