/*
 * Plays the prison death sequence and the game-over screen. Either death method runs only for the
 * first caller. It mutes sounds, disables player control and starts a chain of coroutines: after 1
 * s the screen fades to black, after another second it fades back while the player is laid down
 * under a flicker, and 2.5 s later PlayerLose shows the page count and a Y/N prompt 2 s after
 * that. OnGUI draws every overlay from the flags these coroutines set.
 */
using UnityEngine;
using System.Collections;

public class PrisonLose : MonoBehaviour 
{
	/// <summary>
	/// Alpha changes by fadeDir × fadeSpeed per second, so at 2 a full fade from 0 to 1 takes half
	/// a second.
	/// </summary>
	public float fadeSpeed = 2; 
	private int drawDepth = -1000;
	private float alpha = 1;        
    private float fadeDir = -1;
	bool isFading;
	GUISkin customSkin;
	

	PageCollecting pageCollection;
	string pagesCol;
	bool isDeathSeqStarted; //bool to detemine if the player was dead by killed by enimey
	AudioSource deathSound; //sounds to play in death seqence
	
	GameObject slenderMan;	//to find the enemy
	
	bool isScreenBlack;
	bool isLookAt;
	

    CharacterController characterController;
	
	AudioSource audioSounceSanity;
	

	/// <summary>
	/// Flicker timing: the overlay stays on for 0.03 s and off for 0.05 s, a cycle of 0.08 s.
	/// </summary>
	float shown = 0.03f;
	float unshown = 0.05f;
	
	AudioSource ambientSound;
	
	void Start()
	{
		isDeathSeqStarted = false;
		customSkin = Resources.Load("CustomSkin") as GUISkin;
		slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		pageCollection = gameObject.transform.FindChild("FPSCamera").GetComponent<PageCollecting>();
		deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
		characterController = gameObject.GetComponent<CharacterController>();
		audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
	}		
	
	void Update()
	{
		if(slenderMan == null)
		{
			slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
		}
		
		LookAtSlenderMan();
		
		// Update moves alpha without clamping; OnGUI clamps it to the range 0 to 1 before drawing.
		alpha += fadeDir*fadeSpeed*Time.deltaTime;
		
		if(isFading)
		{	
			// Keys work only once the game-over prompt is showing: N unlocks the cursor and loads
			// level 0, and Y reloads the current level.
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
	bool isFlickerShown;
	
	void OnGUI()
	{
		GUI.skin = customSkin;
		
		if(isFlickerShown)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("fade") as Texture2D );
		}
		
		if(isScreenBlack)
		{
			alpha += fadeDir*fadeSpeed*Time.deltaTime;        
			alpha = Mathf.Clamp01(alpha);  
			GUI.depth = drawDepth;     
			GUI.color = new Color (GUI.color.r,GUI.color.g,GUI.color.b,alpha);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("fade") as Texture2D );
		}
		
		if(isFading)
		{	
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("fade") as Texture2D );
			alpha += fadeDir*fadeSpeed*Time.deltaTime;        
			alpha = Mathf.Clamp01(alpha);   
			GUI.depth = drawDepth;
			GUI.color = new Color (GUI.color.r,GUI.color.g,GUI.color.b,alpha);
			
			GUI.Label(new Rect(Screen.width / 2 - 250,Screen.height/2 - 75,500,150),"You Collected " + pagesCol + "/" + PageCollecting.PAGE_TO_WIN + " Pages");
			GUI.Label(new Rect(Screen.width / 2 - 250,Screen.height/2 - 50,500,150),"Continue? (Y/N)");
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
		// Captures the page count when the game is lost, so the prompt shows that value.
		pagesCol = pageCollection.pages.ToString();
		StartCoroutine("BackScreen");
	}
	//Player is defeat trigger death seqance
	public void DeathSequance()
	{	
		if(isDeathSeqStarted)
		{
			return;
		}
		
		isDeathSeqStarted = true;
		StopAllSound();
		//pos the player forward for a battter death
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5f);
		PlayDeathSound();
		LookAtSlenderMan();
		StartCoroutine("SwtichScreenBlack");
		// Disabling these components stops player movement, camera look and the sanity checks in
		// PrisonJumpScare.
		gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<PrisonJumpScare>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}
	
	void PlayDeathSound()
	{
		deathSound.Play();
	}
	
	//Turn the player towards the enemy
	void LookAtSlenderMan()
	{
		if(isDeathSeqStarted && !isLookAt)
		{
			if(slenderMan != null)
			{
				// Turns the player only about the vertical axis, easing a fraction of the way each
				// frame. The turning ends once LayDownPlayer sets isLookAt.
				Vector3 rot = Quaternion.LookRotation(slenderMan.transform.position - gameObject.transform.FindChild("FPSCamera").transform.position).eulerAngles;
				rot.x = 0;
				rot.z = 0;
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot),1*Time.deltaTime);
			}
		}
	}
	
	void LayDownPlayer()
	{
		isLookAt = true;
		// Shortens the controller to 2.5, moves the player back one unit and aims the camera at a
		// point 5 above the player's height at the enemy's x and z.
		characterController.height = 2.5f;
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1f);
		gameObject.transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x, transform.position.y + 5, slenderMan.transform.position.z), Vector3.up);
		
	}
	
	//Sanity Loss Death Sequance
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
		gameObject.transform.FindChild("FPSCamera").GetComponent<PrisonJumpScare>().enabled = false;
		gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
	}
	
	IEnumerator SanityLossSwtichScreenBlack()
	{
		yield return new WaitForSeconds(1);
		fadeDir = 1;
		isScreenBlack = true;
		// Puts the enemy 5 units along −x from the player at its own height before the screen
		// clears.
		slenderMan.transform.position = new Vector3( transform.position.x - 5, slenderMan.transform.position.y, transform.position.z);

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
		// The fade direction reverses while the black overlay keeps drawing, so alpha falls back
		// toward 0.
		isScreenBlack = true;
		LayDownPlayer();
		StopCoroutine("SwtichScreenToNormal");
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
		// Leaves the overlay on when the flicker stops, then starts the 2 s wait before the
		// prompt.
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
