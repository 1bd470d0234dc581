/*
 * Stages the player's death and the lose screen. Two entry points share one guard flag:
 * DeathSequance pushes the player forward and disables the JumpScare script, while
 * SanityLossDeathSequance disables ElementaryJumpScare and later moves the stalker next to the
 * player. Both mute sounds, play the death sound, disable player and camera control, and start a
 * chain of coroutines that restart each other by name. The chain fades to black after 1 second,
 * fades back and lays the player down 1 second later, flickers an overlay for 2.5 seconds, and
 * after another 2 seconds shows the bear count and a Y/N prompt. Meanwhile Update slowly turns the
 * player to face the stalker.
 */
using UnityEngine;
using System.Collections;

public class ElementaryLose : MonoBehaviour {

	public float fadeSpeed = 2.0f;
	private int drawDepth = -1000;
	/// <summary>
	/// Update steps alpha without clamping for the whole game, so before death it drifts far below
	/// 0. The Clamp01 calls in OnGUI bring it back to 0 when the black overlay first appears.
	/// </summary>
	private float alpha = 1.0f;
	private float fadeDir = -1.0f;
	
	private bool isFading;
	
	private GUISkin customSkin;
	
	private ElementaryPageCollecting pageCollection;
	
	private string pagesCol;
	
	private bool isDeathSeqStarted;
	
	private AudioSource deathSound;
	
	private GameObject slenderMan;
	private bool isScreenBlack;
	private bool isLookAt;
	
	private CharacterController characterController;
	
	private float shown = 0.03f;
	private float unshown = 0.05f;
	
	private bool isFlickerShown;
	
	private AudioSource audioSounceSanity;
	
	private AudioSource ambientSound;
	
	// Use this for initialization
	void Start () 
	{
		isDeathSeqStarted = false;
		
		customSkin = Resources.Load("CustomSkin")as GUISkin;
		slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		
		pageCollection = gameObject.transform.FindChild("FPSCamera").GetComponent<ElementaryPageCollecting>();
		
		deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
		
		characterController = gameObject.GetComponent<CharacterController>();
		
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		
		ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// Searched again each frame while missing, so a stalker that appears later is still found.
		if(slenderMan == null)
		{
			slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		}
		
		LookAtSlenderMan();
		
		alpha += fadeDir * fadeSpeed *Time.deltaTime;
		
		if(isFading)
		{
			// The prompt keys work only after BackScreen sets isFading: N unlocks the cursor and
			// loads scene 0, and Y reloads the current scene.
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
	
	void OnGUI()
	{
		GUI.skin = customSkin;
		if(isFlickerShown)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("fade")as Texture2D);
		}
		
		if(isScreenBlack)
		{
			// alpha moves on every OnGUI call as well as in Update, so with fadeSpeed 2 it takes
			// at most half a second to go from 0 to 1.
			alpha += fadeDir * fadeSpeed *Time.deltaTime;
			
			alpha = Mathf.Clamp01(alpha);
			GUI.depth = drawDepth;
			GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,alpha);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("fade")as Texture2D);
		}
		if(isFading)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("fade")as Texture2D);
			
			alpha += fadeDir * fadeSpeed *Time.deltaTime;
			
			alpha = Mathf.Clamp01(alpha);
			GUI.depth = drawDepth;
			GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,alpha);
		GUI.Label(new Rect(Screen.width/2-250, Screen.height/2-75, 500, 150), "You Collected " + pagesCol + "/" + ElementaryPageCollecting.PAGE_TO_WIN + " Bears");
		
		GUI.Label(new Rect(Screen.width/2-250, Screen.height/2-50, 500, 150), "Continue? (Y/N)");
		}
	}
	
	IEnumerator BackScreen()
	{
		yield return new WaitForSeconds(2.0f);
		
		fadeDir = 1;
		isFading = true;
		
		StopCoroutine("BackScreen");
	}
	
	public void PlayerLose()
	{
		// Captures the count now, because the prompt displays this string.
		pagesCol = pageCollection.pages.ToString();
		StartCoroutine("BackScreen");
	}
	
	public void DeathSequance()
	{
		// The shared flag lets the first call win; later calls from either entry point return at
		// once.
		if(isDeathSeqStarted)
		{
			return;
		}
		
		isDeathSeqStarted = true;
		StopAllSound();
		
		transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+5);
		
		PlayDeathSound();
		LookAtSlenderMan();
		StartCoroutine("SwtichScreenBlack");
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
		// Turns only about the vertical axis, slerping by deltaTime each frame so the turn eases
		// in. It stops once LayDownPlayer sets isLookAt.
		if(isDeathSeqStarted && !isLookAt && slenderMan != null)
		{
			Vector3 lookPos = slenderMan.transform.position - gameObject.transform.FindChild("FPSCamera").transform.position;
			Vector3 eulerAngles = Quaternion.LookRotation(lookPos).eulerAngles;
			eulerAngles.x = 0;
			eulerAngles.z =0;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(eulerAngles), 1 *Time.deltaTime);
		}
	}
	
	void LayDownPlayer()
	{
		isLookAt = true;
		characterController.height = 2.5f;
		transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z-1);
		// Aims the camera at a point 5 units above the player's height, at the stalker's x and z.
		gameObject.transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x,transform.position.y+5,slenderMan.transform.position.z),Vector3.up);
	}
	
	////////////Sanity lose Case
	
	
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
		gameObject.transform.FindChild("FPSCamera").GetComponent<ElementaryJumpScare>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}
	
	IEnumerator SanityLossSwtichScreenBlack()
	{
		yield return new WaitForSeconds(1f);
		fadeDir = 1;
		isScreenBlack = true;
		// While the screen is black, places the stalker 4 units off the player on both x and z,
		// keeping the stalker's own height.
		slenderMan.transform.position = new Vector3(transform.position.x-4,slenderMan.transform.position.y,transform.position.z-4);
		StopCoroutine("SanityLossSwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}
	
	IEnumerator SwtichScreenBlack()
	{
		yield return new WaitForSeconds(1f);
		fadeDir = 1;
		isScreenBlack = true;
		StopCoroutine("SwtichScreenBlack");
		StartCoroutine("SwtichScreenToNormal");
	}
	
	/// <summary>
	/// Sets fadeDir back to -1 but leaves isScreenBlack true, so the black overlay fades out rather
	/// than vanishing.
	/// </summary>
	IEnumerator SwtichScreenToNormal()
	{
		yield return new WaitForSeconds(1f);
		fadeDir = -1;
		isScreenBlack = true;
		LayDownPlayer();
		StopCoroutine("SwtichScreenToNormal");
		StartCoroutine("FlickOut");
		StartCoroutine("StopFlicker");
		
	}
	
	/// <summary>
	/// FlickeIn and FlickOut restart each other, so the overlay shows for 0.03 seconds and hides
	/// for 0.05, a cycle of 0.08 seconds.
	/// </summary>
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
		// Ends the flicker 2.5 seconds after it starts, with the overlay left on; PlayerLose then
		// begins the 2-second wait before the prompt.
		yield return new WaitForSeconds(2.5f);
		StopCoroutine("FlickOut");
		StopCoroutine("FlickeIn");
		isFlickerShown = true;
		PlayerLose();
	}

	void StopAllSound()
	{
		pageCollection.StopMusic();
		audioSounceSanity.mute = true;
		ambientSound.mute = true;
	}
}
