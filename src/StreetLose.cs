/*
 * Runs the player's death and game-over screens. A death sequence turns off sound and controls,
 * fades to black, lays the player down facing the enemy, and flickers a full-screen texture. It
 * then shows the page count with a Y/N prompt. Each stage is a coroutine that starts the next by
 * name, and the stages pass state to OnGUI through the alpha, fadeDir, isScreenBlack,
 * isFlickerShown and isFading fields. Update reads the key that restarts the level or returns to
 * level 0.
 */
using UnityEngine;
using System.Collections;

public class StreetLose : MonoBehaviour {
	/****FADE in text***/
	public float fadeSpeed = 2f;
	private int  drawDepth= -1000;
	private float alpha = 1f;
	private float fadeDir = -1f;
	private bool isFading;
	private GUISkin customSkin;
	private StreetPageCollecting pageCollection;
	private string pagesCol;
    private bool isDeathSeqStarted;
    private AudioSource deathSound;
    private GameObject slenderMan;
    private bool isScreenBlack;
    private bool isLookAt;
    private CharacterController characterController;
    private AudioSource audioSounceSanity;
    private AudioSource ambientSound;
    private bool isFlickerShown;
	private float shown = 0.03f;
	private float unshown = 0.05f;
	
	// Use this for initialization
	void Start () {
        isDeathSeqStarted = false;
		customSkin = Resources.Load("CustomSkin") as GUISkin;
        slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
        pageCollection = gameObject.transform.FindChild("FPSCamera").GetComponent<StreetPageCollecting>();
        deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
        characterController = gameObject.GetComponent<CharacterController>();
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
        ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
	}
 
	// Update is called once per frame
	void Update () {
        if (slenderMan == null)
        {
            slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
        }
        LookAtSlenderMan();
		// alpha moves here every frame and again inside OnGUI while the black or fading screens
		// are up; it is only clamped in OnGUI.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		if(isFading)
		{
            
			// Keys are only read after BackScreen has set isFading, so the prompt is on screen
			// when they act.
			if (Input.GetKeyUp (KeyCode.N)) {
				Screen.lockCursor = false;
				Application.LoadLevel(0);
			}
			//if the player pressed Y key then reload the current level
			if (Input.GetKeyUp(KeyCode.Y))
			{
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
	void OnGUI()
	{
		GUI.skin = customSkin;
        // The flicker draw uses whatever GUI.color the previous OnGUI pass left, so after a fade
        // it takes that alpha.
        if (isFlickerShown)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }
        if (isScreenBlack) {
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            GUI.depth = drawDepth; 
            // Only alpha changes here.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            // With fadeDir at 1 this goes from clear to black; after SwtichScreenToNormal sets
            // fadeDir to -1, the same draw fades back out.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }
		if(isFading)
		{
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
			alpha = Mathf.Clamp01 (alpha);
			GUI.depth = drawDepth; 
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha); 
	
			// pagesCol is filled by PlayerLose before this branch can run, so it shows the count
			// taken at that moment.
			GUI.Label(new Rect(Screen.width /2 - 250, Screen.height/2 - 75 ,500,150), "You Collected " + pagesCol+"/" + StreetPageCollecting.PAGE_TO_WIN + " Pages");
			GUI.Label(new Rect(Screen.width /2 - 250, Screen.height/2 - 50 ,500,150), "Continue? (Y/N)");
		}
	}
    /// <summary>
    /// The 2-second delay leaves the last flicker frame up before the prompt and the fade-in start.
    /// </summary>
    IEnumerator BackScreen()
    {
        yield return new WaitForSeconds(2);
        fadeDir = 1f;
        isFading = true;
        StopCoroutine("BackScreen");
    }

	public void PlayerLose()
	{
		// The count is copied as text when the player loses, so later changes to pages do not
		// alter the screen.
		pagesCol = pageCollection.pages.ToString ();
		StartCoroutine ("BackScreen");
	}

    /*****Death seq*****/
    public void DeathSequance()
    {
        // KillPlayer in StreetSlenderMan calls in here every frame while the enemy is close; this
        // guard makes only the first call do anything.
        if (isDeathSeqStarted)
        {
            return;
        }
        isDeathSeqStarted = true;
        StopAllSound();
        // Pushes the player 5 units along world z before the camera turns; the sanity variant
        // skips this step.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5f);
        PlayDeathSound();
        LookAtSlenderMan();
        StartCoroutine("SwtichScreenBlack");
        // Turning off movement, camera control and the jump-scare check keeps the scripted
        // rotation and camera look from being overwritten.
        GetComponent<vp_FPSPlayer>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<StreetJumpScare>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
    }
    void PlayDeathSound()
    {
        deathSound.Play();
    }
    void LookAtSlenderMan()
    {
        // Runs from Update each frame, but only between the start of a death and LayDownPlayer
        // setting isLookAt.
        if (isDeathSeqStarted &&  !isLookAt && slenderMan != null)
        {
            Vector3 rot = Quaternion.LookRotation(slenderMan.transform.position - gameObject.transform.FindChild("FPSCamera").transform.position).eulerAngles;
            // Zeroing pitch and roll keeps only the yaw, so the body turns on the ground plane
            // toward the enemy.
            rot.x = 0;
            rot.z = 0;
            // With t equal to deltaTime the body closes about that share of the remaining angle
            // each frame, for example 1/60 at 60 fps, so the turn eases in.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot), 1 * Time.deltaTime);
        }
    }
    void LayDownPlayer()
    {
        isLookAt = true;
        characterController.height = 2.5f;
        transform.position = new Vector3(transform.position.x, transform.position.y , transform.position.z - 1f);
        // The target uses the enemy's x and z but a height 5 above the player, so the camera tilts
        // upward toward it.
        gameObject.transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x, transform.position.y + 5, slenderMan.transform.position.z), Vector3.up);
    }

    /***Sanity death ***/
    public void SanityLossDeathSequance()
    {
        if (isDeathSeqStarted)
        {
            return;
        }
        isDeathSeqStarted = true;
        StopAllSound();
        PlayDeathSound();
        LookAtSlenderMan();
        StartCoroutine("SanityLossSwtichScreenBlack");
        GetComponent<vp_FPSPlayer>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<StreetJumpScare>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
    }
    IEnumerator SanityLossSwtichScreenBlack()
    {
        yield return new WaitForSeconds(1f);
        fadeDir = 1f;
        isScreenBlack = true;
        // Moves the enemy to 4 units behind the player on x and z while the screen is black, so it
        // is near when the view returns.
        slenderMan.transform.position = new Vector3(transform.position.x - 4, slenderMan.transform.position.y, transform.position.z - 4);
        StopCoroutine("SanityLossSwtichScreenBlack");
        StartCoroutine("SwtichScreenToNormal");
    }

    IEnumerator SwtichScreenBlack()
    {
        yield return new WaitForSeconds(1f);
        fadeDir = 1f;
        isScreenBlack = true;
        StopCoroutine("SwtichScreenBlack");
        StartCoroutine("SwtichScreenToNormal");
    }
    IEnumerator SwtichScreenToNormal()
    {
        yield return new WaitForSeconds(1f);
        // isScreenBlack stays true, so the same overlay now fades from black back to clear.
        fadeDir = -1f;
        isScreenBlack = true;
        LayDownPlayer();
        StopCoroutine("SwtichScreenToNormal");
        // FlickOut and FlickeIn restart each other, hiding the overlay after 0.03 s and showing it
        // after 0.05 s, until StopFlicker stops both.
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
        // Leaves the overlay drawn after the loop ends, then hands over to the game-over prompt.
        isFlickerShown = true;
        PlayerLose(); 
    }
    private void StopAllSound()
    {
        // The page-collect music is silenced by setting its volume to 0, and the other two sources
        // are muted, so the death sound plays alone.
        pageCollection.StopMusic();
        audioSounceSanity.mute = true;
        ambientSound.mute = true;
    }
}
