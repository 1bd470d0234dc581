/*
 * Runs the player's death and the lose screen. DeathSequance or SanityLossDeathSequance sets a
 * one-shot flag, silences audio and disables player and camera control. It then starts a chain of
 * name-started coroutines: fade to black, fade back, lay the player down, flicker a full-screen
 * texture, and finally show the pages-collected prompt. While the sequence runs, Update turns the
 * body toward the object tagged SlenderMan, and once the prompt is up it reloads the level on Y or
 * loads level 0 on N. OnGUI draws from the flags and the alpha that the coroutines and Update
 * change.
 */
using UnityEngine;
using System.Collections;

public class Lose : MonoBehaviour
{
    public float fadeSpeed = 2;		
	private int drawDepth = -1000;	
	/// <summary>
	/// Opacity of the fade texture. Update moves it by fadeDir * fadeSpeed per second without
	/// bounds, and OnGUI moves it again and clamps it to 0..1.
	/// </summary>
	private float alpha = 1;					
	/// <summary>
	/// -1 fades toward transparent and +1 toward opaque. With fadeSpeed 2, a change from 0 to 1
	/// takes at most half a second, since OnGUI adds to it as well.
	/// </summary>
	private float fadeDir = -1;						
    private bool isFading = false;
    private GUISkin customSkin;
    private PageCollecting pageCollection;
    private string pagesCol;
    /// <summary>
    /// One-shot guard, so repeated calls to either death entry point run the sequence only once.
    /// </summary>
    private bool isDeathSeqStarted;
    private AudioSource deathSound;
    private GameObject slenderMan;
    private bool isScreenBlack;
    /// <summary>
    /// Set by LayDownPlayer; it stops LookAtSlenderMan from turning the body once the camera has
    /// been aimed.
    /// </summary>
    private bool isLookAt;
    private CharacterController characterController;
    private AudioSource audioSounceSanity;

    private AudioSource ambientSound;
    // Use this for initialization
    void Start()
    {
        isDeathSeqStarted = false;
        customSkin = Resources.Load("CustomSkin") as GUISkin;
        slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
        // pageCollection supplies the page count shown on the lose prompt and the StopMusic call
        // used in StopAllSound.
        pageCollection = (gameObject.transform.FindChild("FPSCamera")).GetComponent<PageCollecting>();
        // These objects are found by exact name. If one is missing, GetComponent is called on null
        // and Start throws.
        deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
        characterController = gameObject.GetComponent<CharacterController>();
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
        ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The tagged object may not exist yet when Start runs, so it is searched for every frame
        // until it is found.
        if (slenderMan == null)
            slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");

        LookAtSlenderMan();	

		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		// isFading is set only by BackScreen, so Y and N are read only after the lose prompt
		// appears.
		if(isFading){

				if (Input.GetKeyUp(KeyCode.N))
				{
                    Screen.lockCursor = false;
                    Application.LoadLevel(0);
				}
				
				if(Input.GetKeyUp(KeyCode.Y)){
					Application.LoadLevel(Application.loadedLevel);
                }
		}
    }

    bool isFlickerShown = false;
    void OnGUI()
    {
        GUI.skin = customSkin;

        if (isFlickerShown)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }

        if (isScreenBlack)
        {
            // OnGUI can run several times per frame, so the fade advances faster than fadeSpeed
            // alone gives. The clamp matters here: Update has been lowering alpha without bounds,
            // so without it the fade-in would be delayed until alpha climbed back above 0.
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            GUI.depth = drawDepth;
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }

        if (isFading)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            GUI.depth = drawDepth;
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            // pagesCol is the snapshot taken in PlayerLose, for example "You Collected 3/8 Pages".
            GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 75, 500, 150), "You Collected " + pagesCol + "/" + PageCollecting.PAGE_TO_WIN + " Pages");
            GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 50, 500, 150), "Continue? (Y/N)");
        }
    }
    
    IEnumerator BackScreen()
    {
        // Two seconds after PlayerLose, the screen switches to fading in with the Y/N prompt.
        yield return new WaitForSeconds(2);
        fadeDir = 1;
        isFading = true;
        StopCoroutine("BackScreen");
    }


    public void PlayerLose()
    {
        // The count is captured once, so pages picked up later don't change the prompt.
        pagesCol = pageCollection.pages.ToString();
        StartCoroutine("BackScreen");
    }


    public void DeathSequance()
    {
        if (isDeathSeqStarted) return;
        isDeathSeqStarted = true;
        
        StopAllSound();
        // Only this variant shifts the player 5 units along +z; LayDownPlayer later moves them
        // back 1.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5);
        PlayDeathSound();
        LookAtSlenderMan();
        // The coroutines are started by name so that StopCoroutine with the same string can end
        // them.
        StartCoroutine("SwtichScreenBlack");
        // Control components are turned off so input no longer moves the player or camera. Each
        // must exist, or this throws.
        gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
        (gameObject.transform.FindChild("FPSCamera")).GetComponent<JumpScare>().enabled = false;
        (gameObject.transform.FindChild("FPSCamera")).GetComponent<vp_FPSCamera>().enabled = false;
    }

    void PlayDeathSound()
    {
        deathSound.Play();
    }

    void LookAtSlenderMan()
    {
        if (isDeathSeqStarted && !isLookAt && slenderMan != null) {

            // The direction runs from the child camera to the figure. Pitch and roll are then
            // zeroed so the body only yaws.
            Vector3 rot = Quaternion.LookRotation(slenderMan.transform.position - (gameObject.transform.FindChild("FPSCamera")).transform.position).eulerAngles;
            rot.x = 0;
            rot.z = 0;
            // Slerp with t = deltaTime covers a fraction of the remaining angle each frame, about
            // 1/60 at 60 fps, giving an eased turn.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rot), 1 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Needs slenderMan to be non-null. It shortens the controller to 2.5, steps back 1 on z and
    /// aims the camera at a point 5 above the player's height.
    /// </summary>
    void LayDownPlayer() {
        isLookAt = true;
        characterController.height = 2.5f;
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
        (gameObject.transform.FindChild("FPSCamera")).transform.LookAt(new Vector3(slenderMan.transform.position.x, transform.position.y + 5, slenderMan.transform.position.z), Vector3.up);
    }


    /// <summary>
    /// The same as DeathSequance, but without the z shift and with a coroutine that also moves the
    /// figure.
    /// </summary>
    public void SanityLossDeathSequance()
    {
        if (isDeathSeqStarted) return;
        isDeathSeqStarted = true;
        StopAllSound();
        PlayDeathSound();
        LookAtSlenderMan();
        StartCoroutine("SanityLossSwtichScreenBlack");
        gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
        (gameObject.transform.FindChild("FPSCamera")).GetComponent<JumpScare>().enabled = false;
        (gameObject.transform.FindChild("FPSCamera")).GetComponent<vp_FPSCamera>().enabled = false;

    }

    IEnumerator SanityLossSwtichScreenBlack()
    {
        yield return new WaitForSeconds(1);
        fadeDir = 1;
        isScreenBlack = true;
        // Places the figure 5 units toward -x of the player while the screen is black, keeping its
        // own height.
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


    /// <summary>
    /// Timeline from death: black begins at 1 s, fades back from 2 s, flickers from 2 to 4.5 s, and
    /// the prompt appears at 6.5 s. isScreenBlack stays true so the fade keeps drawing as alpha
    /// falls.
    /// </summary>
    IEnumerator SwtichScreenToNormal()
    {
        yield return new WaitForSeconds(1);
        fadeDir = -1;
        isScreenBlack = true;
        LayDownPlayer();
        StopCoroutine("SwtichScreenToNormal");
        StartCoroutine("FlickOut");
        StartCoroutine("StopFlicker");
    }

    /// <summary>
    /// The texture stays shown for shown seconds and hidden for unshown seconds, roughly a 0.08 s
    /// cycle.
    /// </summary>
    float shown = 0.03f;
    float unshown = 0.05f;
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


    /// <summary>
    /// Ends both flicker loops, leaves the texture shown and then hands over to PlayerLose.
    /// </summary>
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
        pageCollection.StopMusic();
        audioSounceSanity.mute = true;
        ambientSound.mute = true;
        
    }
}
